/*
 * Runs a single collectible pickup. While its type counts as active in the scene's
 * PowerupsController, it spins in place. In flight mode it eases up while the first player boosts
 * and back down when boosting stops. On each player state change it checks whether that player is
 * within half a unit; if so, it reports the pickup, hides itself and plays its sound. Placement
 * code calls init to show it again, so a disabled renderer marks an already collected pickup.
 */
using UnityEngine;

public class PowerupController : MonoBehaviour
{
	public PowerupsController.PowerupType powerupType;
	public string audioCollectBonus;

	private PowerupsController _powerupsController;
	private Vector3 _originalPos;
	private bool inited;
	public float value;

	
	/// <summary>
	/// Random yaw keeps neighbouring pickups from looking identical, and stamina pickups also get a
	/// fixed 335-degree pitch. The listener subscriptions here are undone in OnDestroy.
	/// </summary>
	void Start()
	{
		transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);

		if(powerupType == PowerupsController.PowerupType.Stamina)
		{
			transform.rotation = Quaternion.Euler(335, Random.Range(0, 360), 0);
		}
		
		PlayerController.PlayerEvent += new PlayerController.PlayerEventHandler(playerEvent);
		PlayerData.OnSoundVolumeChanged += onSoundVolumeChanged;

		_powerupsController = (PowerupsController)FindObjectOfType(typeof(PowerupsController));

		audio.volume = PlayerData.settingsSoundVolume;
	}

	void OnDestroy()
	{
		PlayerController.PlayerEvent -= playerEvent;
		PlayerData.OnSoundVolumeChanged -= onSoundVolumeChanged;
	}

	void onSoundVolumeChanged(float v)
	{
		audio.volume = v;
	}
	
	void Update()
	{
		// Stamina and other types outside the six tracked ones always count as active, so they
		// always spin and bob.
		if (_powerupsController != null && _powerupsController.isActive(powerupType))
		{
			transform.RotateAround(Vector3.up, Time.deltaTime * 5.0f);

			// float up and down during flight
			if (GlobalSettings.GetInstance().flightMode &&
			    GameController.GetInstance().playerControllers.Count > 0 &&
			    GameController.GetInstance().playerControllers[0].isBoosting &&
			    transform.localPosition.y != GlobalSettings.GetInstance().flightHeight + 0.33f)
			{
				transform.localPosition = new Vector3(
					transform.localPosition.x,
					Mathf.Lerp(transform.localPosition.y, (GlobalSettings.GetInstance().flightHeight + 1.13f), Time.deltaTime * GlobalSettings.GetInstance()._coinFlightLerp),
					transform.localPosition.z
					);				
			}
			
			if (GlobalSettings.GetInstance().flightMode && 
			    GameController.GetInstance().playerControllers.Count > 0 && 
			    !GameController.GetInstance().playerControllers[0].isBoosting)
			{
				if (Mathf.Abs(transform.localPosition.y - _originalPos.y) > 0.01f)
				{
					transform.localPosition = new Vector3(
						transform.localPosition.x,
						Mathf.Lerp(transform.localPosition.y, _originalPos.y, Time.deltaTime * GlobalSettings.GetInstance()._coinFlightLerp),
						transform.localPosition.z
						);
				}
			}
		}
	}
	
	public void playerEvent(PlayerEventType eventType, PlayerController player)
	{
		if (_powerupsController == null)
		{
			return;
		}

		// A hidden renderer means this pickup was already collected, which stops a second report
		// before init shows it again.
		if ((renderer != null) && (!renderer.enabled))
		{
			return;
		}
		
		if (eventType == PlayerEventType.stateChange)
		{
			if (_powerupsController.isActive(powerupType))
			{
				Vector3 collectPoint;
				collectPoint = player.transform.position;
				
				// A player 0.4 units away collects the pickup, while one 0.6 units away does not.
				if (Vector3.Distance(transform.position, collectPoint) < 0.5f)
				{
					// 這裡會傳出去判斷
					_powerupsController.powerupCollected(powerupType, transform.position, value);
					
					if (renderer != null)
					{
						renderer.enabled = false;
					}
					
					if (audioCollectBonus != null && audio != null)
					{
						audio.clip = AudioContainer.getAudioClip(audioCollectBonus);
						audio.Play();
					}
				}
			}
		}
	}
	
	public void init()
	{
		if (renderer != null)
		{
			renderer.enabled = true;
		}
		
		// The resting position is captured only on the first init. A later init made while raised
		// for flight therefore cannot replace it.
		if (!inited)
		{
			_originalPos = transform.localPosition;
			inited = true;
		}
		
		// set height to flight height
		if (GlobalSettings.GetInstance().flightMode && GameController.GetInstance().playerControllers[0].isBoosting)
		{
			transform.localPosition = new Vector3(
				transform.localPosition.x,
				(GlobalSettings.GetInstance().flightHeight + 0.33f),
				transform.localPosition.z
				);
		}
	}
	
	/// <summary>
	/// The position is set before init, so a first call records the new spot as the resting height.
	/// </summary>
	public void init(Vector3 position)
	{
		transform.position = position;
		init();
	}
}
