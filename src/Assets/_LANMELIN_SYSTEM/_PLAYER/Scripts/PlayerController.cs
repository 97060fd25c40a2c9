/*
 * Runs one runner of the team each frame. updateAnimation always runs first. Only while the game
 * is playing, the runner is alive and PlayerMovement has a current cell does it move on from a
 * jump or slide, count down power-up timers and raise a stateChange event. Only the lead, the
 * first runner in PlayerMovement's team order, checks the current cell for deadly turns and
 * obstacles. A hit either makes the runner stumble, is taken by the team's chest or leg guard, or
 * starts dying. After 1.5 s the die coroutine takes the runner out of
 * GameController.playerControllers and raises Die. Speed, cell, progress and the jump and duck
 * counters are shared through PlayerMovement.instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum PlayerEventType
{
	stateChange,
	Die,
	CellMessage,
	playerStumbled
}

public enum PlayerAction
{
	running,
	jumping,
	sliding,
	dying,
	dead,
	idle
}

public enum PlayerSkill
{
	None,
	AllMax,
	BootsMax,
	HelmMax,
	ShieldMax,
	Magnet,
	Boots2,
	Helm2,
	Shield2
}

// One runner of the team: its moves, its collisions and death, its power-up timers and its animations.
public class PlayerController : MonoBehaviour
{
	public enum playerCollisionResult
	{
		none,
		hitBomb,
		noDuck,
		noJumpGap,
		noJumpGapAlmost,
		NoJumpGapOnlyJust,
		noJumpObstacle,
		noLean,
		noLeanStumble,
		noStamina,
		noTurn
	}

	public delegate void PlayerEventHandler(PlayerEventType eventType, PlayerController player);
	/// <summary>
	/// Raised through raiseEvent: stateChange once per playing frame for each live runner,
	/// playerStumbled from stumble, and Die when the death delay ends.
	/// </summary>
	public static event PlayerEventHandler PlayerEvent;
	public static event System.Action OnBoostStarted;
	public static event System.Action<string> OnStartAnimation;
	/// <summary>
	/// Set by killPlayer together with the instance deathReason and PlayerMovement's deathReason;
	/// reset clears only the instance field.
	/// </summary>
	public static playerCollisionResult DeathReason;

	public GameController gameController;
	public string playerCharacter;
	public PlayerSkill skill;
	public List<AnimationClip> clipsRun = new List<AnimationClip>();
	public List<AnimationClip> clipsJump = new List<AnimationClip>();
	public List<AnimationClip> clipsDuck = new List<AnimationClip>();
	public List<AnimationClip> clipsStumble = new List<AnimationClip>();
	public List<AnimationClip> clipsDie = new List<AnimationClip>();
	public List<AnimationClip> clipsIdle = new List<AnimationClip>();
	public List<AnimationClip> clipsActivated = new List<AnimationClip>();
	public AnimationClip clipStandby;
	public GameObject effect_slide;
	public GameObject wings;
	public GameObject helmet;
	public GameObject boots;
	public GameObject shield;
	/// <summary>
	/// When no clip is playing and none is queued, updateAnimation starts a random idle clip.
	/// </summary>
	public bool autoRandomPlayIdle;

	[HideInInspector]
	public DynamicMat[] dynamicMats;
	[HideInInspector]
	public PlayerAction currentAction = PlayerAction.running;
	[HideInInspector]
	public bool detectDeath;
	/// <summary>
	/// While above zero, the lead sets PlayerMovement.isChangingChar, enables the ball, and is not
	/// killed at wrong turns; updateTimers counts it down.
	/// </summary>
	[HideInInspector]
	public float changeCharTime;
	[HideInInspector]
	public playerCollisionResult deathReason;

	public bool magnetActive { get; private set; }
	public bool isInvisible { get; private set; }
	public bool isBoosting { get; private set; }

	public float playerSpeed
	{
		get { return PlayerMovement.instance.playerSpeed; }
	}

	private const float _dieTime = 1.5f;
	/// <summary>
	/// Fraction of a turn tile after which a runner still heading a way the tile has no exit for
	/// dies.
	/// </summary>
	private const float _turnDeathProgress = 0.6f;

	private float _magnetTime;
	private float _invisibleTime;
	private bool _invisibleShown;
	/// <summary>
	/// -1 means no jump arc is running; Jump sets it to 0 and updateAction counts it up.
	/// </summary>
	private float _jumpTime = -1f;
	private float _jumpDelay;
	private float _jumpDuration;
	private float _backToRunTime;
	private string _animationName;
	/// <summary>
	/// Played once the current clip stops; cleared before it is played, so it runs once.
	/// </summary>
	private List<AnimationClip> _queuedClips;
	private GameObject _bus;

	void Awake()
	{
		dynamicMats = GetComponentsInChildren<DynamicMat>();
	}

	void Update()
	{
		updateAnimation();
		// updateAnimation runs above this guard, so dying, dead and paused runners still animate.
		if (gameController == null || gameController.currentGameState != GameController.gameState.playing
			|| currentAction == PlayerAction.dying || currentAction == PlayerAction.dead
			|| PlayerMovement.instance.currentCell == null)
		{
			return;
		}
		// Worked out once per frame, before the timers run, so the HUD countdowns and collisions
		// use the same lead.
		bool lead = isLead();
		updateAction();
		updateTimers(lead);
		raiseEvent(PlayerEventType.stateChange, this);
		if (lead && currentAction != PlayerAction.dying)
		{
			detectDeath = true;
			PlayerMovement.instance.isChangingChar = changeCharTime > 0f;
			if (changeCharTime > 0f)
			{
				PlayerMovement.instance.EnableBall(true);
			}
			checkCollision(PlayerMovement.instance);
		}
	}

	bool isLead()
	{
		PlayerMovement pm = PlayerMovement.instance;
		// The lead is whichever runner ChangeDetectPlayerToTop puts first; an empty team has no
		// lead.
		PlayerController[] team = pm.ChangeDetectPlayerToTop(pm.GetActivePlayerControllers());
		return team.Length > 0 && team[0] == this;
	}

	public void raiseEvent(PlayerEventType eventType, PlayerController player)
	{
		if (PlayerEvent != null)
		{
			PlayerEvent(eventType, player);
		}
	}

	/// <summary>
	/// Stops the die coroutine and clears every timer; the magnet stays on for a runner whose skill
	/// is Magnet.
	/// </summary>
	public void reset()
	{
		StopAllCoroutines();
		currentAction = PlayerAction.running;
		deathReason = playerCollisionResult.none;
		detectDeath = false;
		changeCharTime = _magnetTime = _invisibleTime = 0f;
		_jumpTime = -1f;
		isInvisible = isBoosting = _invisibleShown = false;
		magnetActive = skill == PlayerSkill.Magnet;
		RemoveBus();
		enableWings(false);
		transform.localRotation = Quaternion.identity;
	}

	#region Moves

	void updateAction()
	{
		PlayerMovement pm = PlayerMovement.instance;
		// A jump or slide ends when PlayerMovement's jump or duck counter reaches zero; during a
		// boost the run clip is not restarted.
		if ((currentAction == PlayerAction.jumping && pm.playerJump <= 0f) || (currentAction == PlayerAction.sliding && pm.playerDuck <= 0f))
		{
			currentAction = PlayerAction.running;
			if (!isBoosting)
			{
				playRandomRunAnimation();
			}
		}
		if (_jumpTime >= 0f)
		{
			_jumpTime += Time.deltaTime;
			// Height follows half a sine over the jump. Example: delay 0.2 and duration 0.8 at
			// _jumpTime 0.6 give t = 0.5, and sin(π/2) = 1 gives full playerJumpHeight. Before the
			// delay t is 0, so the height is 0.
			float t = Mathf.Clamp01((_jumpTime - _jumpDelay) / _jumpDuration);
			Vector3 position = transform.localPosition;
			position.y = Mathf.Sin(t * Mathf.PI) * GlobalSettings.GetInstance().playerJumpHeight;
			transform.localPosition = position;
			if (t >= 1f)
			{
				_jumpTime = -1f;
			}
		}
	}

	public void Jump(float delay)
	{
		_jumpDelay = delay;
		_jumpTime = 0f;
		// The jump gets shorter as speed rises. Example: at twice playerSpeedStart it lasts half
		// of playerJumpTime.
		_jumpDuration = GlobalSettings.GetInstance().playerJumpTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed;
	}

	public void stumble()
	{
		playSound(PlayerMovement.instance.audioStumble);
		playRandomAnimation(clipsStumble, 0.5f);
		raiseEvent(PlayerEventType.playerStumbled, this);
	}

	void checkCollision(PlayerMovement pm)
	{
		RoadCell cell = pm.currentCell;
		// a new lead and a boost are steered round the corners
		if (changeCharTime <= 0f && !isBoosting && (cell.type == RoadCell.cellType.L_Tile || cell.type == RoadCell.cellType.T_Tile)
			&& pm.cellProgress > _turnDeathProgress && !cell.isValidTurnDirection(pm.currentDirection))
		{
			killPlayer(playerCollisionResult.noTurn);
			return;
		}
		// Invisibility and boost skip obstacles, but not the turn check above.
		if (isInvisible || isBoosting)
		{
			return;
		}
		CellCollider cellCollider = cell.mesh.GetComponentInChildren<CellCollider>();
		if (cellCollider == null)
		{
			return;
		}
		playerCollisionResult result = cellCollider.getCollisionResult(this);
		if (result == playerCollisionResult.none)
		{
			return;
		}
		// A lean stumble does not mark the collider, so it can trigger again.
		if (result == playerCollisionResult.noLeanStumble)
		{
			stumble();
			return;
		}
		if (result == playerCollisionResult.NoJumpGapOnlyJust)
		{
			stumble();
		}
		else
		{
			killPlayer(result);
		}
		// After a stumble, or a hit a guard took, the collider is marked so the same obstacle does
		// not strike again. After a real death it is left unmarked.
		if (currentAction != PlayerAction.dying)
		{
			cellCollider.alreadyCollided = true;
		}
	}

	public void killPlayer(playerCollisionResult reason)
	{
		// Only the lead can die; calls for other runners, or for a runner already dying, do
		// nothing.
		if (currentAction == PlayerAction.dying || currentAction == PlayerAction.dead || !isLead())
		{
			return;
		}
		// Wrong turns, lack of stamina and falling into gaps cannot be taken by a guard.
		if (reason != playerCollisionResult.noTurn && reason != playerCollisionResult.noStamina
			&& reason != playerCollisionResult.noJumpGap && spareHit())
		{
			return;
		}
		PlayerMovement pm = PlayerMovement.instance;
		currentAction = PlayerAction.dying;
		deathReason = DeathReason = pm.deathReason = reason;
		pm.EnableBall(false, this, true);
		playSound(reason == playerCollisionResult.noJumpGap ? pm.audioFall : pm.audioSplat);
		playRandomAnimation(clipsDie, -1f);
		// currentAction stays dying for _dieTime seconds. The coroutine then marks the runner
		// dead.
		StartCoroutine(die());
	}

	// the team's chest guard, then its leg guard, takes a hit in place of the runner
	bool spareHit()
	{
		// Chest guard first, one point per hit. Example: HealthShield 2 and HealthBoots 1 take
		// three hits, and the fourth kills.
		if (gameController.HealthShield > 0f)
		{
			gameController.HealthShield -= 1f;
		}
		else if (gameController.HealthBoots > 0f)
		{
			gameController.HealthBoots -= 1f;
		}
		else
		{
			return false;
		}
		// The gear is shared by the team, so every runner shows or hides it together.
		foreach (PlayerController pc in gameController.playerControllers)
		{
			pc.enableShield(gameController.HealthShield > 0f);
			pc.enableBoots(gameController.HealthBoots > 0f);
		}
		playSound(PlayerMovement.instance.audioShield);
		// One second of invisibility after a spared hit; _invisibleShown stays false, so no HUD
		// countdown is shown.
		InvisibleForTime(1f);
		return true;
	}

	IEnumerator die()
	{
		yield return new WaitForSeconds(_dieTime);
		currentAction = PlayerAction.dead;
		detectDeath = false;
		// the team is the runners alive: lives added later take the free places
		gameController.playerControllers.Remove(this);
		raiseEvent(PlayerEventType.Die, this);
	}

	void playSound(AudioClip clip)
	{
		PlayerMovement.instance.audio.clip = clip;
		PlayerMovement.instance.audio.Play();
	}

	public void createEffect(GameObject effect)
	{
		if (effect == null)
		{
			return;
		}
		// Parented to the runner so it follows it, and destroyed after one second.
		GameObject instance = Instantiate(effect, transform.position, transform.rotation) as GameObject;
		instance.transform.parent = transform;
		Destroy(instance, 1f);
	}

	#endregion

	#region Power-ups

	void updateTimers(bool lead)
	{
		if (changeCharTime > 0f)
		{
			changeCharTime -= Time.deltaTime;
		}
		if (_magnetTime > 0f)
		{
			_magnetTime -= Time.deltaTime;
			if (lead)
			{
				// Only the lead drives the HUD countdown; every runner counts down its own timer.
				gameController.countDownMagnet(_magnetTime);
			}
			if (_magnetTime <= 0f)
			{
				removePowerupEffect(PowerupsController.PowerupType.Magnet);
				if (lead)
				{
					gameController.resetMagnet();
					// The magnet icon stays on when the runner's Magnet skill keeps the magnet
					// active.
					gameController.puMagnet.gameObject.SetActive(magnetActive);
				}
			}
		}
		if (_invisibleTime > 0f)
		{
			_invisibleTime -= Time.deltaTime;
			// The HUD shows only invisibility started by makeInvisible, and only for the lead.
			bool shown = lead && _invisibleShown;
			if (shown)
			{
				gameController.countDownInvi(_invisibleTime);
			}
			if (_invisibleTime <= 0f)
			{
				removePowerupEffect(PowerupsController.PowerupType.Invisible);
				if (shown)
				{
					gameController.resetInvi();
					gameController.puInvis.gameObject.SetActive(false);
				}
			}
		}
	}

	public void pickPowerup(PowerupsController.PowerupType powerupType)
	{
		// Only the lead plays the pickup sound.
		if (isLead())
		{
			playSound(PlayerMovement.instance.audioPickPowerup);
		}
	}

	public void startBoost()
	{
		isBoosting = true;
		// In flight mode wings are shown; otherwise one bus is attached, and only if none is
		// attached yet.
		if (GlobalSettings.GetInstance().flightMode)
		{
			enableWings(true);
		}
		else if (_bus == null && gameController.prefab_bus != null)
		{
			_bus = Instantiate(gameController.prefab_bus.gameObject, transform.position, transform.rotation) as GameObject;
			_bus.transform.parent = transform;
		}
		if (OnBoostStarted != null)
		{
			OnBoostStarted();
		}
	}

	public void RemoveBus()
	{
		if (_bus != null)
		{
			Destroy(_bus);
			_bus = null;
		}
	}

	public void startMagnet()
	{
		magnetActive = true;
		// Example: magnet level 2 gives 8 + 4 = 12 seconds.
		_magnetTime = 8f + 2f * GameController.PowerupMagnet;
	}

	public void makeInvisible(bool isLong)
	{
		// Example: level 1 gives 8 seconds for a long invisibility; a short one is always 2
		// seconds.
		_invisibleTime = isLong ? 6f + 2f * GameController.PowerupInvisibility : 2f;
		isInvisible = true;
		_invisibleShown = true;
	}

	public void InvisibleForTime(float time)
	{
		// Taking the larger value keeps a short grace period from cutting off a longer
		// invisibility.
		_invisibleTime = Mathf.Max(_invisibleTime, time);
		isInvisible = true;
	}

	public void removePowerupEffect(PowerupsController.PowerupType powerupType)
	{
		switch (powerupType)
		{
		case PowerupsController.PowerupType.Boost:
			isBoosting = false;
			enableWings(false);
			break;
		case PowerupsController.PowerupType.Magnet:
			magnetActive = skill == PlayerSkill.Magnet;
			_magnetTime = 0f;
			break;
		case PowerupsController.PowerupType.Invisible:
		case PowerupsController.PowerupType.ShortInvisible:
			isInvisible = _invisibleShown = false;
			_invisibleTime = 0f;
			break;
		}
	}

	#endregion

	#region Upgrades

	public void checkAndEnableUpgrades()
	{
		// A piece of gear shows only when its level is above 0 and it is equipped.
		CharactarData data = PlayerData.GetCharacterData(playerCharacter);
		enableHelmet(data.helmetLv > 0 && PlayerData.isUtilsHelmetEquipied);
		enableBoots(data.bootsLv > 0 && PlayerData.isUtilsBootsEquipied);
		enableShield(data.shieldLv > 0 && PlayerData.isUtilsShieldEquipied);
	}

	public void enableWings(bool enable)
	{
		if (wings != null)
		{
			wings.SetActive(enable);
		}
	}

	public void enableHelmet(bool enable)
	{
		if (helmet != null)
		{
			helmet.SetActive(enable);
		}
	}

	public void enableBoots(bool enable)
	{
		if (boots != null)
		{
			boots.SetActive(enable);
		}
	}

	public void enableShield(bool enable)
	{
		if (shield != null)
		{
			shield.SetActive(enable);
		}
	}

	#endregion

	#region Animations

	void updateAnimation()
	{
		// Counts down the time set by playRandomAnimation; the run clip comes back only if the
		// runner is still running and not boosting.
		if (_backToRunTime > 0f)
		{
			_backToRunTime -= Time.deltaTime;
			if (_backToRunTime <= 0f && currentAction == PlayerAction.running && !isBoosting)
			{
				playRandomRunAnimation();
			}
		}
		if (!animation.isPlaying)
		{
			if (_queuedClips != null)
			{
				List<AnimationClip> clips = _queuedClips;
				_queuedClips = null;
				playRandomAnimation(clips, -1f);
			}
			else if (autoRandomPlayIdle)
			{
				playRandomIdleAnimation();
			}
		}
	}

	public void playAnimation(string animationName)
	{
		playAnimation(animationName, 0.2f);
	}

	public void playAnimation(string animationName, float fadeLength)
	{
		_animationName = animationName;
		// Any pending return to the run is cancelled; playRandomAnimation sets a new one right
		// after this call.
		_backToRunTime = 0f;
		animation.CrossFade(animationName, fadeLength);
		if (OnStartAnimation != null)
		{
			OnStartAnimation(animationName);
		}
	}

	// time > 0: back to the run after that many seconds
	public void playRandomAnimation(List<AnimationClip> clips, float time)
	{
		if (clips == null || clips.Count == 0)
		{
			return;
		}
		playAnimation(clips[Random.Range(0, clips.Count)].name);
		// -1 or 0 keeps the clip until something else replaces it.
		_backToRunTime = time;
	}

	public void playRandomAnimationQueued(List<AnimationClip> clips)
	{
		_queuedClips = clips;
	}

	public void playRandomRunAnimation()
	{
		playRandomAnimation(clipsRun, -1f);
	}

	public void playRandomIdleAnimation()
	{
		playRandomAnimation(clipsIdle, -1f);
	}

	public bool isNotPlayingAlternateIdleAnimations()
	{
		// True when nothing plays or the last clip started is not one of the idle clips.
		return !animation.isPlaying || !clipsIdle.Exists(c => c.name == _animationName);
	}

	#endregion
}
