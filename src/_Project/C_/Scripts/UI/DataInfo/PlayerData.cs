/*
 * Persists the player's progress, currency, settings, per-character gear, missions and referral
 * state in Unity PlayerPrefs, storing most values as strings passed through a TEA instance keyed
 * by the static _key. Nearly every property follows one pattern: the getter returns a fixed
 * default when the key is absent, or else decrypts and parses the stored text; the setter encrypts
 * the value's string form, writes it and calls PlayerPrefs.Save at once. Coins and gems also store
 * MD5 hashes beside the encrypted amount, and several setters raise static events so listeners see
 * new values. InitSaves must run first: it sets _key from the install id and, for older saves,
 * re-encrypts the listed keys from the old key to the new one. Per-character values are keyed by
 * currentCharacter, so changing it redirects those properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class PlayerData
{
	/// <summary>
	/// Key used by every Encrypt and Decrypt call in this class. It stays null until InitSaves
	/// assigns the install id, so encrypted properties should not be read or written before that
	/// call.
	/// </summary>
	private static string _key = null;
	/// <summary>
	/// Key the stored values were encrypted with before conversion. InitSaves picks its value from
	/// the save version, and convertSaveData decrypts with it.
	/// </summary>
	private static string _oldkey = "OLD_SAVE_KEY_PLACEHOLDER";

	/// <summary>
	/// Fixed PlayerPrefs keys whose stored text convertSaveData re-encrypts; convertSaveData also
	/// appends mission, review and per-character keys to this same list at run time. cCoins, eeset
	/// and currentCharacter are not in it, so conversion leaves them as they are. The coin hash is
	/// taken over the plain amount, so it still matches after aCoins is re-encrypted.
	/// </summary>
	private static List<string> _allPrefKeys = new List<string>(new string[] { 		
		"highestScore",
		"pendToPostHighestScore",
		"longestRun",
		"lastRun",
		"mostCoins",
		"totalGames",
		"totalDistance",
		"totalCoins",
		"aCoins",
		"totalGems",
		"aGems",
		"highestMultiplier",
		"settingsSensitivity",
		"settingsSoundVolume",
		"settingsMusicVolume",
		"currentRoadTutorialProgress",
		"powerupMagnet",
		"powerupMegaCoin",
		"powerupInvisibility",
		"powerupBoost",
		"powerupCoinValues",
		"utilsResurrect",
		"utilsAhead1000",
		"utilsAhead2500",
		"isFirstTimeInCharStore",
		"lastPromotionTime",
		"lastBoughtCharTime",
		"firstTimeLoginDate",
		"collectedStamp",
		"nextCollectStampTime",
		"numKillsBySlideFail",
		"numKillsByGap",
		"numOfKillsByCrash",
		"numCharactersUnlocked",
		"nextReviewTime",
		"lastTimeHaveSentAchievement",
		"energy",
		"energyChargeStartTime",
		"lastTimeCheckReferral",
		"referralCode",
		"referredFriends",
	    "referralCodeEntered"});

	/// <summary>
	/// Character names from which convertSaveData builds per-character keys: gear levels, equip
	/// flags, buyable and unlocked flags, and use counts.
	/// </summary>
	private static string[] _charKeySuffixes = new string[] {
		"penguin",
		"lizard",
		"penguin_xmas",
		"rabbit",
		"panda",
		"hamster",
		"AstroBoy",
		"Atom2",
		"Atom3",
		"Uran"
	};

	/// <summary>
	/// Each event is raised by its matching setter after the value is saved, and carries the value
	/// just written (for coins and gems, after the cap). Every call site checks for null first, so
	/// having no handlers is fine.
	/// </summary>
	public static event Action<float> OnSoundVolumeChanged;
	public static event Action<int> OnCurrencyChanged;
	public static event Action<int> OnGemChanged;
	public static event Action<int> OnUtilsAhead1000Changed;
	public static event Action<int> OnUtilsAhead2500Changed;
	public static event Action<int> OnUtilsResurrectChanged;
	public static event Action<int> OnEnergyChanged;
	
	/// <summary>
	/// Best score, stored encrypted and 0 when never saved. Like the other int properties, the
	/// getter relies on int.Parse, which throws if the decrypted text is not an integer.
	/// </summary>
	public static int highestScore
	{
		get
		{
			if (PlayerPrefs.HasKey("highestScore"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("highestScore")));
			}
			
			return 0;
		}
		set
		{
			// Save flushes PlayerPrefs to storage on every assignment, so setting these properties
			// in a loop pays that cost each time.
			PlayerPrefs.SetString("highestScore", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// InitSaves resets this and highestScore to 0 when the save has no version key.
	/// </summary>
	public static int pendToPostHighestScore
	{
		get
		{
			if (PlayerPrefs.HasKey("pendToPostHighestScore"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("pendToPostHighestScore")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("pendToPostHighestScore", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int longestRun
	{
		get
		{
			if (PlayerPrefs.HasKey("longestRun"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("longestRun")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("longestRun", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int lastRun
	{
		get
		{
			if (PlayerPrefs.HasKey("lastRun"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("lastRun")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("lastRun", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int mostCoins
	{
		get
		{
			if (PlayerPrefs.HasKey("mostCoins"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("mostCoins")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("mostCoins", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int totalGames
	{
		get
		{
			if (PlayerPrefs.HasKey("totalGames"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalGames")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("totalGames", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int totalDistance
	{
		get
		{
			if (PlayerPrefs.HasKey("totalDistance"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalDistance")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("totalDistance", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int totalCoins
	{
		get
		{
			if (PlayerPrefs.HasKey("totalCoins"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalCoins")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("totalCoins", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Soft-currency balance kept as three entries: aCoins holds the encrypted amount, cCoins the
	/// MD5 hash of the plain amount's text, and eeset the hash of cCoins. The getter only accepts
	/// the amount when both hash links verify, so changing one entry alone does not pass.
	/// </summary>
	public static int currency
	{
		get
		{
			int currency = 0;
			// cCoins marks the current format; without it the getter reads the older
			// availableCoins key instead. If cCoins is present but aCoins is missing, the result
			// stays 0.
			if ( PlayerPrefs.HasKey( "cCoins" ) )
			{
				if ( PlayerPrefs.HasKey( "aCoins" ) )
				{
					// The decrypted text is checked against cCoins, and cCoins against eeset,
					// mirroring how the setter wrote them. For a stored 1200, for example, the
					// text "1200" is verified against cCoins.
					var temp = Decrypt( PlayerPrefs.GetString( "aCoins" ) );
					currency = int.Parse( temp );
					
					if ( !GameController.VerifyMd5Hash( temp, PlayerPrefs.GetString( "cCoins" ) ) || 
					     !GameController.VerifyMd5Hash( PlayerPrefs.GetString( "cCoins" ), PlayerPrefs.GetString( "eeset" ) ) )
					{
						currency = 0;
						UnityEngine.Object obj = null; obj.name = string.Empty;
					}
				}
			}
			else
			{
				// deal with old parameter key
				if ( PlayerPrefs.HasKey( "availableCoins" ) )
				{
					// Migrates the legacy key. The value is capped as in the setter, then written
					// back through the setter, which creates aCoins, cCoins and eeset so that
					// later reads take the hashed path. That write-back also saves and raises
					// OnCurrencyChanged from inside this getter.
					currency = int.Parse( Decrypt( PlayerPrefs.GetString( "availableCoins" ) ) ); 
				    if ( currency > 500000000 ) //cheart high number
				    {
				        currency = 500;
				    }
					PlayerData.currency = currency;
				}
			}
			
			return currency;
		}
		set
		{
			// Cap: any value above 500000000 is stored as 500, so 600000000 becomes 500, while
			// exactly 500000000 passes unchanged. Negative values are not altered.
			int availableCoins = value;
		    if ( availableCoins > 500000000 ) //cheart high number
		    {
		        availableCoins = 500;
		    }

			PlayerPrefs.SetString( "aCoins", Encrypt( availableCoins.ToString() ) );
			// The hash is taken over the same capped text that is encrypted, so the getter's check
			// on the decrypted text matches. eeset is computed from the cCoins just written, so
			// these three writes must stay in this order.
			PlayerPrefs.SetString( "cCoins", GameController.GetMd5Hash( availableCoins.ToString() ) );
			PlayerPrefs.SetString( "eeset", GameController.GetMd5Hash( PlayerPrefs.GetString( "cCoins" ) ) );
			PlayerPrefs.Save();

			// Listeners receive the capped amount, not the raw value that was assigned.
			if ( OnCurrencyChanged != null )
				OnCurrencyChanged( availableCoins );
		}
	}

	public static int totalGems
	{
		get
		{
			if (PlayerPrefs.HasKey("totalGems"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("totalGems")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("totalGems", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Gems follow the currency scheme exactly: aGems, cGems and eeset_gem hold the three entries,
	/// the same 500000000 cap to 500 applies, and the legacy value is migrated from availableGems.
	/// Keep the two in step when changing either.
	/// </summary>
	public static int gems
	{
		get
		{
			int gems = 0;
			if ( PlayerPrefs.HasKey( "cGems" ) )
			{
				if ( PlayerPrefs.HasKey( "aGems" ) )
				{
					var temp = Decrypt( PlayerPrefs.GetString( "aGems" ) );
					gems = int.Parse( temp );
					
					if ( !GameController.VerifyMd5Hash( temp, PlayerPrefs.GetString( "cGems" ) ) || 
					     !GameController.VerifyMd5Hash( PlayerPrefs.GetString( "cGems" ), PlayerPrefs.GetString( "eeset_gem" ) ) )
					{
						gems = 0;
						UnityEngine.Object obj = null; obj.name = string.Empty;
					}
				}
			}
			else
			{
				// deal with old parameter key
				if ( PlayerPrefs.HasKey( "availableGems" ) )
				{
					gems = int.Parse( Decrypt( PlayerPrefs.GetString( "availableGems" ) ) ); 
				    if ( gems > 500000000 ) //cheart high number
				    {
				        gems = 500;
				    }
					// Writing back through the setter creates cGems, so this legacy branch is not
					// taken again unless cGems is removed.
					PlayerData.gems = gems;
				}
			}
			
			return gems;
		}
		set
		{
			int availableGems = value;
		    if ( availableGems > 500000000 ) //cheart high number
		    {
		        availableGems = 500;
		    }
			
			PlayerPrefs.SetString( "aGems", Encrypt( availableGems.ToString() ) );
			PlayerPrefs.SetString( "cGems", GameController.GetMd5Hash( availableGems.ToString() ) );
			PlayerPrefs.SetString( "eeset_gem", GameController.GetMd5Hash( PlayerPrefs.GetString( "cGems" ) ) );
			PlayerPrefs.Save();
			
			if ( OnGemChanged != null )
				OnGemChanged( availableGems );
		}
	}

	public static int highestMultiplier
	{
		get
		{
			if (PlayerPrefs.HasKey("highestMultiplier"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("highestMultiplier")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("highestMultiplier", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Float settings default to 1.0 when unset. Both value.ToString() and float.Parse use the
	/// current culture, so the stored text depends on the device locale.
	/// </summary>
	public static float settingsSensitivity
	{
		get
		{
			if (PlayerPrefs.HasKey("settingsSensitivity"))
			{
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsSensitivity")));
			}
			
			return 1.0f;
		}
		set
		{
			PlayerPrefs.SetString("settingsSensitivity", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static float settingsSoundVolume
	{
		get
		{
			if (PlayerPrefs.HasKey("settingsSoundVolume"))
			{
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsSoundVolume")));
			}
			
			return 1.0f;
		}
		set
		{
			PlayerPrefs.SetString("settingsSoundVolume", Encrypt(value.ToString()));
			PlayerPrefs.Save();

			// Only sound volume raises an event; music volume and sensitivity changes are not
			// broadcast.
			if ( OnSoundVolumeChanged != null )
				OnSoundVolumeChanged( value );
		}
	}

	public static float settingsMusicVolume
	{
		get
		{
			if (PlayerPrefs.HasKey("settingsMusicVolume"))
			{
				return float.Parse(Decrypt(PlayerPrefs.GetString("settingsMusicVolume")));
			}
			
			return 1.0f;
		}
		set
		{
			PlayerPrefs.SetString("settingsMusicVolume", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Returns -1, not 0, when the key is absent, so callers can tell "nothing saved" apart from a
	/// saved progress of 0.
	/// </summary>
	public static int currentRoadTutorialProgress
	{
		get
		{
			if (PlayerPrefs.HasKey("currentRoadTutorialProgress"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("currentRoadTutorialProgress")));
			}
			
			return -1;
		}
		set
		{
			PlayerPrefs.SetString("currentRoadTutorialProgress", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// These power-up levels default to 1 when unset, while powerupChestGuard and powerupLegGuard
	/// below default to 0.
	/// </summary>
	public static int powerupMagnet
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupMagnet"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupMagnet")));
			}
			
			return 1;
		}
		set
		{
			PlayerPrefs.SetString("powerupMagnet", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int powerupMegaCoin
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupMegaCoin"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupMegaCoin")));
			}
			
			return 1;
		}
		set
		{
			PlayerPrefs.SetString("powerupMegaCoin", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int powerupInvisibility
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupInvisibility"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupInvisibility")));
			}
			
			return 1;
		}
		set
		{
			PlayerPrefs.SetString("powerupInvisibility", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int powerupBoost
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupBoost"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupBoost")));
			}
			
			return 1;
		}
		set
		{
			PlayerPrefs.SetString("powerupBoost", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int powerupCoinValues
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupCoinValues"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupCoinValues")));
			}
			
			return 1;
		}
		set
		{
			PlayerPrefs.SetString("powerupCoinValues", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupChestGuard
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupChestGuard"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupChestGuard")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("powerupChestGuard", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int powerupLegGuard
	{
		get
		{
			if (PlayerPrefs.HasKey("powerupLegGuard"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("powerupLegGuard")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("powerupLegGuard", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The utils counters raise their change events after saving and pass the value as given; no
	/// cap is applied here.
	/// </summary>
	public static int utilsResurrect
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsResurrect"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsResurrect")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsResurrect", Encrypt(value.ToString()));
			PlayerPrefs.Save();

			if ( OnUtilsResurrectChanged != null )
				OnUtilsResurrectChanged( value );
		}
	}

	public static int utilsAhead1000
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsAhead1000"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsAhead1000")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsAhead1000", Encrypt(value.ToString()));
			PlayerPrefs.Save();

			if ( OnUtilsAhead1000Changed != null )
				OnUtilsAhead1000Changed( value );
		}
	}

	public static int utilsAhead2500
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsAhead2500"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsAhead2500")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsAhead2500", Encrypt(value.ToString()));
			PlayerPrefs.Save();

			if ( OnUtilsAhead2500Changed != null )
				OnUtilsAhead2500Changed( value );
		}
	}

	/// <summary>
	/// Per-character value whose key is "utilsHelmet_" plus currentCharacter, e.g.
	/// utilsHelmet_panda. The same property therefore reads a different entry once currentCharacter
	/// changes, and each access looks currentCharacter up in PlayerPrefs again.
	/// </summary>
	public static int utilsHelmet
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsHelmet_" + currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_" + currentCharacter)));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsHelmet_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int utilsBoots
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsBoots_" + currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_" + currentCharacter)));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsBoots_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static int utilsShield
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsShield_" + currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_" + currentCharacter)));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsShield_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Unlike GetCharacterShirt, this uses a single key shared by all characters and defaults to
	/// "Default".
	/// </summary>
	public static string utilsShirt
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsShirt"))
			{
				return Decrypt(PlayerPrefs.GetString("utilsShirt"));
			}
			
			return "Default";
		}
		set
		{
			PlayerPrefs.SetString("utilsShirt", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Per-character shirt keyed by "utilsShirt_" plus the given name; it does not depend on
	/// currentCharacter.
	/// </summary>
	public static string GetCharacterShirt(string character)
	{
		if (PlayerPrefs.HasKey("utilsShirt_" + character))
		{
			return Decrypt(PlayerPrefs.GetString("utilsShirt_" + character));
		}
		
		return "Default";
	}

	/// <summary>
	/// shirt must not be null, because ToString is called on it.
	/// </summary>
	public static void SetCharacterShirt(string character, string shirt)
	{
		PlayerPrefs.SetString("utilsShirt_" + character, Encrypt(shirt.ToString()));
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// The getter always returns 1 without reading PlayerPrefs. The setter ignores value and writes
	/// an encrypted "1" under "utilsDefault_" plus currentCharacter.
	/// </summary>
	public static int utilsDefault
	{
		get
		{
			return 1;
		}
		set
		{
			PlayerPrefs.SetString("utilsDefault_" + currentCharacter, Encrypt("1"));
			PlayerPrefs.Save();
		}
	} 
	/// <summary>
	/// Each of these properties uses its own global key, not a per-character one, and reads 0 when
	/// unset.
	/// </summary>
	public static int utilsArgentina
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsArgentina"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsArgentina")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsArgentina", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsBrazil
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsBrazil"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsBrazil")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsBrazil", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsEngland
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsEngland"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsEngland")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsEngland", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsFrance
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsFrance"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsFrance")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsFrance", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsGermany
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsGermany"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsGermany")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsGermany", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsGhana
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsGhana"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsGhana")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsGhana", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsItaly
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsItaly"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsItaly")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsItaly", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsIvoryCoast
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsIvoryCoast"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsIvoryCoast")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsIvoryCoast", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsJapan
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsJapan"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsJapan")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsJapan", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsKorea
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsKorea"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsKorea")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsKorea", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsMexico
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsMexico"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsMexico")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsMexico", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsNetherland
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsNetherland"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsNetherland")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsNetherland", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsPortugal
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsPortugal"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsPortugal")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsPortugal", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsRussia
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsRussia"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsRussia")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsRussia", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsSpain
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsSpain"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsSpain")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsSpain", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 
	public static int utilsUS
	{
		get
		{
			if (PlayerPrefs.HasKey("utilsUS"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("utilsUS")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("utilsUS", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	} 

	/// <summary>
	/// Equip flags are per character like the gear levels, stored as bool text ("True"/"False") and
	/// read back with bool.Parse. They default to true, so a character with no saved flag reads as
	/// equipped.
	/// </summary>
	public static bool isUtilsHelmetEquipied
	{
		get
		{
			if (PlayerPrefs.HasKey("isUtilsHelmetEquipied_" + currentCharacter))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isUtilsHelmetEquipied_" + currentCharacter)));
			}
			
			return true;
		}
		set
		{
			PlayerPrefs.SetString("isUtilsHelmetEquipied_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static bool isUtilsBootsEquipied
	{
		get
		{
			if (PlayerPrefs.HasKey("isUtilsBootsEquipied_" + currentCharacter))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isUtilsBootsEquipied_" + currentCharacter)));
			}
			
			return true;
		}
		set
		{
			PlayerPrefs.SetString("isUtilsBootsEquipied_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static bool isUtilsShieldEquipied
	{
		get
		{
			if (PlayerPrefs.HasKey("isUtilsShieldEquipied_" + currentCharacter))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isUtilsShieldEquipied_" + currentCharacter)));
			}
			
			return true;
		}
		set
		{
			PlayerPrefs.SetString("isUtilsShieldEquipied_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static bool isFirstTimeInCharStore
	{
		get
		{
			if (PlayerPrefs.HasKey("isFirstTimeInCharStore"))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isFirstTimeInCharStore")));
			}
			
			return true;
		}
		set
		{
			PlayerPrefs.SetString("isFirstTimeInCharStore", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Mission state is keyed by the enum member's name alone, so mission names must not collide
	/// with any other key used in this class.
	/// </summary>
	public static bool getMission(MissionsController.MissionList mission)
	{
		string key = mission.ToString();
		if(PlayerPrefs.HasKey(key) == false)
			return false;
		
		return bool.Parse(Decrypt(PlayerPrefs.GetString(key)));
	}

	public static void setMission(MissionsController.MissionList mission, bool value)
	{
		string key = mission.ToString();
		PlayerPrefs.SetString(key, Encrypt(value.ToString()));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Visits the missions by casting each index 0..n-1 to the enum, where n is the member count.
	/// This matches the real members only when their values run from 0 without gaps.
	/// </summary>
	public static int getAchievedMissionCount()
	{
		Array values = System.Enum.GetValues(typeof(MissionsController.MissionList));
		int count = 0;
		for (int i=0; i<values.Length; i++)  
		{
			if(getMission((MissionsController.MissionList)i)) count++;
		}
		return count;
	}

	/// <summary>
	/// Returns the first mission, in index order, whose info is not "?" and that is not yet
	/// achieved. If no mission meets both conditions it returns NONE.
	/// </summary>
	public static MissionsController.MissionList getNextMission()
	{
		Array values = System.Enum.GetValues(typeof(MissionsController.MissionList));
		for (int i=0; i<values.Length; i++)  
		{
			if(MissionsController.getMissionInfo((MissionsController.MissionList)i) != "?" && (getMission((MissionsController.MissionList)i) == false))
				return ((MissionsController.MissionList)i);
		}
		return MissionsController.MissionList.NONE;
	}

	//////////////////////////////////////////////////////////////////////////

	public static string lastPromotionTime
	{
		// Time values here are encrypted strings, with an empty string when unset; parsing and
		// format are left to the callers.
		get
		{
			if (PlayerPrefs.HasKey("lastPromotionTime"))
			{
				return Decrypt(PlayerPrefs.GetString("lastPromotionTime"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("lastPromotionTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	public static string lastBoughtCharTime
	{
		get
		{
			if (PlayerPrefs.HasKey("lastBoughtCharTime"))
			{
				return Decrypt(PlayerPrefs.GetString("lastBoughtCharTime"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("lastBoughtCharTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	public static string firstTimeLoginDate
	{
		get
		{
			if (PlayerPrefs.HasKey("firstTimeLoginDate"))
			{
				return Decrypt(PlayerPrefs.GetString("firstTimeLoginDate"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("firstTimeLoginDate", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The property name differs from its storage key: it reads and writes collectedStamp.
	/// </summary>
	public static int numCollectedStamp
	{
		get
		{
			if (PlayerPrefs.HasKey("collectedStamp"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("collectedStamp")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("collectedStamp", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static string nextCollectStampTime
	{
		get
		{
			if (PlayerPrefs.HasKey("nextCollectStampTime"))
			{
				return Decrypt(PlayerPrefs.GetString("nextCollectStampTime"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("nextCollectStampTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	public static int numKillsBySlideFail
	{
		get
		{
			if (PlayerPrefs.HasKey("numKillsBySlideFail"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("numKillsBySlideFail")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("numKillsBySlideFail", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int numKillsByGap
	{
		get
		{
			if (PlayerPrefs.HasKey("numKillsByGap"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("numKillsByGap")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("numKillsByGap", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static int numOfKillsByCrash
	{
		get
		{
			if (PlayerPrefs.HasKey("numOfKillsByCrash"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("numOfKillsByCrash")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("numOfKillsByCrash", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Stored as plain text, not encrypted, so it does not depend on _key and convertSaveData does
	/// not touch it. When unset it falls back to ownedChar from the scene settings, and that
	/// fallback is not written back.
	/// </summary>
	public static string currentCharacter
	{
		get
		{
			if (PlayerPrefs.HasKey("currentCharacter"))
			{
				return PlayerPrefs.GetString("currentCharacter");
			}
			else
			{
				return GameCharSceneSetting.GetGameCharSceneSetting().getGameCharSceneInfo().ownedChar;
			}
		}
		set
		{
			PlayerPrefs.SetString("currentCharacter", value);
			PlayerPrefs.Save();
		}
	}

	public static int numCharactersUnlocked
	{
		get
		{
			if (PlayerPrefs.HasKey("numCharactersUnlocked"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("numCharactersUnlocked")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("numCharactersUnlocked", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Reads the isCharacterBuyable_ key, which setCharacterUnlocked writes with the same value as
	/// the unlock flag; false when the key is absent.
	/// </summary>
	public static bool isCharacterBuyable(string character)
	{
		string key = character;

		if (PlayerPrefs.HasKey("isCharacterBuyable_" + key) == false)
			return false;
		
		return bool.Parse(Decrypt(PlayerPrefs.GetString("isCharacterBuyable_" + key)));
	}
	
	/// <summary>
	/// Unlock state is stored under the bare character name as the key.
	/// </summary>
	public static bool getCharacterUnlocked(string character)
	{
		string key = character;

		if (PlayerPrefs.HasKey(key) == false)
			return false;
		
		return bool.Parse(Decrypt(PlayerPrefs.GetString(key)));
	}

	public static void setCharacterUnlocked(string character, bool value)
	{
		// The counter changes only when the flag actually flips. Unlocking a new character raises
		// it, e.g. from 3 to 4; unlocking one that is already unlocked leaves it alone. These
		// checks must run before the writes below, because getCharacterUnlocked has to see the old
		// value.
		if (value == true && getCharacterUnlocked(character) == false)
		{
			numCharactersUnlocked += 1;
		}
		else if (value == false && getCharacterUnlocked(character) == true)
		{
			numCharactersUnlocked -= 1;
		}

		// Both keys receive the same value, so isCharacterBuyable and getCharacterUnlocked agree
		// after this call.
		PlayerPrefs.SetString("isCharacterBuyable_" + character.ToString(), Encrypt(value.ToString()));
		PlayerPrefs.SetString(character.ToString(), Encrypt(value.ToString()));
		
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Use count for currentCharacter. GetNumCharacterUsed reads the same key for any named
	/// character.
	/// </summary>
	public static int numCharacterUsed
	{
		get
		{
			if (PlayerPrefs.HasKey("numCharacterUsedInGame_" + currentCharacter))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("numCharacterUsedInGame_" + currentCharacter)));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("numCharacterUsedInGame_" + currentCharacter, Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Reads the three gear levels for the given character straight from its keys, without changing
	/// currentCharacter. Each missing key yields 0, matching the per-character properties.
	/// </summary>
	public static CharactarData GetCharacterData(string playerCharacter)
	{		
		return new CharactarData()
		{
			helmetLv = PlayerPrefs.HasKey("utilsHelmet_" + playerCharacter) ? int.Parse(Decrypt(PlayerPrefs.GetString("utilsHelmet_" + playerCharacter))) : 0,
			bootsLv =  PlayerPrefs.HasKey("utilsBoots_" + playerCharacter) ? int.Parse(Decrypt(PlayerPrefs.GetString("utilsBoots_" + playerCharacter))) : 0,
			shieldLv = PlayerPrefs.HasKey("utilsShield_" + playerCharacter) ? int.Parse(Decrypt(PlayerPrefs.GetString("utilsShield_" + playerCharacter))) : 0
		};
	}

	public static int GetNumCharacterUsed(string playerCharacter)
	{
		return PlayerPrefs.HasKey("numCharacterUsedInGame_" + playerCharacter) ? int.Parse(Decrypt(PlayerPrefs.GetString("numCharacterUsedInGame_" + playerCharacter))) : 0;
	}

	//////////////////////////////////////////////////////////////////////////
	
	public static string nextReviewTime
	{
		get
		{
			if (PlayerPrefs.HasKey("nextReviewTime"))
			{
				return Decrypt(PlayerPrefs.GetString("nextReviewTime"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("nextReviewTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// The key includes the current app config version text, so after the version changes this
	/// reads a new, absent key and returns false until it is set.
	/// </summary>
	public static bool isReviewed
	{
		get
		{
			if (PlayerPrefs.HasKey("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString()))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString())));
			}
			
			return false;
		}
		set
		{
			PlayerPrefs.SetString("isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString(), Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static string lastTimeCheckReferral
	{
		get
		{
			if (PlayerPrefs.HasKey("lastTimeCheckReferral"))
			{
				return Decrypt(PlayerPrefs.GetString("lastTimeCheckReferral"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("lastTimeCheckReferral", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	public static string referralCode
	{
		get
		{
			if (PlayerPrefs.HasKey("referralCode"))
			{
				return Decrypt(PlayerPrefs.GetString("referralCode"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("referralCode", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	public static int referredFriends
	{
		get
		{
			if (PlayerPrefs.HasKey("referredFriends"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("referredFriends")));
			}
			
			return 0;
		}
		set
		{
			PlayerPrefs.SetString("referredFriends", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static bool referralCodeEntered
	{
		get
		{
			if (PlayerPrefs.HasKey("referralCodeEntered"))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("referralCodeEntered")));
			}
			
			return false;
		}
		set
		{
			PlayerPrefs.SetString("referralCodeEntered", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}
	
	public static bool referralCodeShared
	{
		get
		{
			if (PlayerPrefs.HasKey("referralCodeShared"))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("referralCodeShared")));
			}
			
			return false;
		}
		set
		{
			PlayerPrefs.SetString("referralCodeShared", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Encrypt and Decrypt both use _key, which is why data written under the old key has to be
	/// passed through convertSaveData.
	/// </summary>
	private static string Encrypt(string data)
	{
		TEA tea = new TEA();
		return tea.Encrypt(data, _key);
	}

	private static string Decrypt(string data)
	{
		TEA tea = new TEA();
		return tea.Decrypt(data, _key);
	}

	public static bool lastTimeHaveSentAchievement {
		get {
			if (PlayerPrefs.HasKey("lastTimeHaveSentAchievement"))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("lastTimeHaveSentAchievement")));
			}
			
			return false;
		}
		set {
			PlayerPrefs.SetString("lastTimeHaveSentAchievement", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Defaults to 5 when unset. The setter applies no limit and raises OnEnergyChanged with the
	/// value written.
	/// </summary>
	public static int energy
	{
		get
		{
			if (PlayerPrefs.HasKey("energy"))
			{
				return int.Parse(Decrypt(PlayerPrefs.GetString("energy")));
			}
			
			return 5;
		}
		set
		{
			PlayerPrefs.SetString("energy", Encrypt(value.ToString()));
			PlayerPrefs.Save();
			
			if ( OnEnergyChanged != null )
				OnEnergyChanged( value );
		}
	}
	
	public static string energyChargeStartTime
	{
		get
		{
			if (PlayerPrefs.HasKey("energyChargeStartTime"))
			{
				return Decrypt(PlayerPrefs.GetString("energyChargeStartTime"));
			}
			
			return string.Empty;
		}
		set
		{
			PlayerPrefs.SetString("energyChargeStartTime", Encrypt(value));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Service toggles stored as encrypted bool text, false until set.
	/// </summary>
	public static bool isEveryPlayOn {
		get {
			if (PlayerPrefs.HasKey("isEveryPlayOn"))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isEveryPlayOn")));
			}
			return false;
		}
		set {
			PlayerPrefs.SetString("isEveryPlayOn", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	public static bool isNextpeerOn {
		get {
			if (PlayerPrefs.HasKey("isNextpeerOn"))
			{
				return bool.Parse(Decrypt(PlayerPrefs.GetString("isNextpeerOn")));
			}
			
			return false;
		}
		set {
			PlayerPrefs.SetString("isNextpeerOn", Encrypt(value.ToString()));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Must run before any encrypted property is used: it sets _key, then migrates the data
	/// according to saveVersion. With no version key, the data is converted using the initial old
	/// key and both scores are reset to 0. Version "1" converts from the device's unique
	/// identifier. Version "2" needs no work.
	/// </summary>
	public static void InitSaves()
	{
		// _key is the InstallId from GetDeviceId, so every value encrypted from here on uses that
		// id.
		_key = Muneris.Muneris.GetDeviceId().InstallId;
		
		if ( !PlayerPrefs.HasKey( "saveVersion" ) )
		{
			_oldkey = "OLD_SAVE_KEY_PLACEHOLDER";
			// The version is set before converting, so a later InitSaves sees "2" and skips both
			// branches.
			PlayerPrefs.SetString( "saveVersion", "2" );
			convertSaveData();

			// These run after the conversion, so both values end up as 0 under the new key,
			// whatever was converted.
			pendToPostHighestScore = 0;
			highestScore = 0;

			PlayerPrefs.Save();
		}
		else if ( PlayerPrefs.GetString( "saveVersion" ) == "1" )
		{
			// For saves at version "1", the old key is SystemInfo.deviceUniqueIdentifier.
			_oldkey = SystemInfo.deviceUniqueIdentifier;
			PlayerPrefs.SetString( "saveVersion", "2" );
			convertSaveData();
		}
	}

	/// <summary>
	/// Builds the full key list, then, for each key that exists, decrypts its text with _oldkey and
	/// re-encrypts it with _key.
	/// </summary>
	private static void convertSaveData()
	{
		// A separate TEA instance is needed for decrypting, because this class's Decrypt is bound
		// to _key rather than _oldkey.
		TEA tea = new TEA();
		
		// Appends to the static list in place. Because InitSaves has already set saveVersion to
		// "2", a later InitSaves does not call this again, so the list is only extended once.
		var values = Enum.GetValues(typeof(MissionsController.MissionList));
		foreach (var value in values)
		{
			_allPrefKeys.Add(value.ToString());
		}

		_allPrefKeys.Add( "isReviewed_" + AppConfigController.GetCurrentAppConfig().version.ToString() );

		// Adds nine keys per name; with the ten names listed that is 90 keys, e.g.
		// utilsHelmet_panda, isCharacterBuyable_panda and panda.
		for ( int i=0; i<_charKeySuffixes.Length; ++i )
		{
			_allPrefKeys.Add("utilsHelmet_" + _charKeySuffixes[i]);
			_allPrefKeys.Add("utilsBoots_" + _charKeySuffixes[i]);
			_allPrefKeys.Add("utilsShield_" + _charKeySuffixes[i]);
			
			_allPrefKeys.Add("isUtilsHelmetEquipied_" + _charKeySuffixes[i]);
			_allPrefKeys.Add("isUtilsBootsEquipied_" + _charKeySuffixes[i]);
			_allPrefKeys.Add("isUtilsShieldEquipied_" + _charKeySuffixes[i]);
			
			_allPrefKeys.Add("isCharacterBuyable_" + _charKeySuffixes[i]);
			_allPrefKeys.Add(_charKeySuffixes[i]);
			_allPrefKeys.Add("numCharacterUsedInGame_" + _charKeySuffixes[i]);
		}

		foreach ( string key in _allPrefKeys )
		{
			// Keys that are absent are skipped, so conversion creates no new entries.
			if ( PlayerPrefs.HasKey( key ) )
			{
				PlayerPrefs.SetString( key, Encrypt( tea.Decrypt( PlayerPrefs.GetString( key ), _oldkey ) ) );
			}
		}
		
		PlayerPrefs.Save();
	}
}
