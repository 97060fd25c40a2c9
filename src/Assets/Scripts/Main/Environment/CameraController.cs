/*
 * Drives a camera that follows a target transform, using an offset and a look-ahead chosen by the
 * current cameraMode. Each frame, Update eases the working values _followDistance* and _lookAhead
 * toward the mode's goals. updateCamera then places a hidden anchor at that offset in the target's
 * local frame and eases the real camera toward it. Game events switch the mode and target, swap
 * skybox textures and camera particles, and start a field-of-view dolly. SwitchCamMode can jump
 * straight to a goal on chosen transitions, and coroutines orbit the offset or slow time. Start
 * creates the anchor, so updateCamera and reset need Start to have run first.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {

	/// <summary>
	/// Selects which followDistance and damp set Update and updateCamera use; title also overrides
	/// the result with a fixed pose.
	/// </summary>
	public enum cameraMode
	{
		title,
		game,
		tunnel,
		characterStore,
		characterStore_upgrade,
	}

	/// <summary>
	/// Picks the offset goal used in game mode when the player is not dying and no orbit is
	/// running; being static, one value is shared by every CameraController.
	/// </summary>
	public enum GameCameraMode {
		Center,
		Left,
		Right,
		Up,
		Down,
	}

	public static GameCameraMode gameCameraMode = GameCameraMode.Center;

	public GameObject particleOnCam;
	public Transform defaultTargetTransform;
	public Transform targetTransform;
	/// <summary>
	/// Each flag makes SwitchCamMode jump instantly on one transition: title to store, store or
	/// upgrade to title, title to game, and store to store.
	/// </summary>
	public bool snap_START_CHAR_STORE = false;
	public bool snap_CHAR_STORE_START = false;
	public bool snap_START_RUN = false;
	public bool snap_CHAR_STORE_CHAR_STORE = false;

	/// <summary>
	/// Multiplied by Time.deltaTime to give the slerp fraction in updateCamera; at 60 fps, damp_RUN
	/// 10 closes about 0.167 of the remaining gap per frame.
	/// </summary>
	public float damp_RUN = 10f;
	public float damp_START = 7f;
	public float damp_TUNNEL = 10f;
	public float damp_CHAR_STORE = 8f;
	public float damp_CHAR_STORE_UPGRADE = 10f;

	private float _damp;
	/// <summary>
	/// Offsets in the target's local space: X to the right, Y up, Z behind (updateCamera negates
	/// Z); LEFT and RIGHT are the goals for GameCameraMode Left and Right.
	/// </summary>
	public float followDistanceZ_RUN_LEFT;
	public float followDistanceX_RUN_LEFT;
	public float followDistanceY_RUN_LEFT;

	public float followDistanceZ_RUN_RIGHT;
	public float followDistanceX_RUN_RIGHT;
	public float followDistanceY_RUN_RIGHT;

	public float followDistanceZ_RUN;
	public float followDistanceX_RUN;
	public float followDistanceY_RUN;

	public float followDistanceZ_START;
	public float followDistanceX_START;
	public float followDistanceY_START;

	public float followDistanceZ_TUNNEL;
	public float followDistanceX_TUNNEL;
	public float followDistanceY_TUNNEL;

	public float followDistanceX_CHAR_STORE;
	public float followDistanceY_CHAR_STORE;
	public float followDistanceZ_CHAR_STORE;

	public float followDistanceX_CHAR_STORE_UPGRADE;
	public float followDistanceY_CHAR_STORE_UPGRADE;
	public float followDistanceZ_CHAR_STORE_UPGRADE;

	/// <summary>
	/// Distance along the target's forward axis to the point the camera aims at; lookAheadLeftRight
	/// replaces it as the goal in Left and Right.
	/// </summary>
	public float lookAhead;
	public float lookAheadLeftRight = 1;

	/// <summary>
	/// Current eased values that updateCamera actually uses; reset sets them to the START values.
	/// </summary>
	public float _followDistanceZ;
	public float _followDistanceX;
	public float _followDistanceY;
	public float _lookAhead;

	/// <summary>
	/// Invisible pose that marks where the camera should be; the real camera eases toward it.
	/// </summary>
	GameObject _anchor;

	Skybox _skybox;

	cameraMode _cameraMode;

	/// <summary>
	/// The setter goes through SwitchCamMode so snap rules and the orbit start apply; writing
	/// _cameraMode directly would skip them.
	/// </summary>
	public cameraMode camMode
	{
		get { return _cameraMode; }
		set { SwitchCamMode(value); }
	}

	/// <summary>
	/// Returns the field of view to 60 in any state other than playing, resumeCountDown,
	/// askForContinue or pauseMenu; enabledDolly is not cleared here, so a running dolly keeps
	/// setting the field of view in Update.
	/// </summary>
	void HandleGameControllerOnGameStateChanged (GameController.gameState arg1, GameController.gameState arg2)
	{
		if(arg2 != GameController.gameState.playing
			&& arg2 != GameController.gameState.resumeCountDown
			&& arg2 != GameController.gameState.askForContinue
			&& arg2 != GameController.gameState.pauseMenu)
		{
			camera.fieldOfView = 60;
		}
	}

	/// <summary>
	/// A boost restarts the dolly from time zero, even mid-dolly, but only when dollyMode is set.
	/// </summary>
	void HandleOnBoost ()
	{
		if(dollyMode)
		{
			enabledDolly = true;
			dollyTimer = 0;
		}
	}

	/// <summary>
	/// Skybox shader texture property names, indexed by resetSkybox and onSwitchThemesBegin.
	/// </summary>
	public string[] shaderFaceParams = new string[]{"_FrontTex", "_BackTex", "_RightTex", "_LeftTex", "_UpTex", "_DownTex"};

	// Use this for initialization
	void Start () {

		// Stays null if the object has no Skybox; the skybox methods check for that.
		_skybox = GetComponent<Skybox>();

		// Must exist before reset, because reset calls updateCamera, which moves the anchor.
		_anchor = new GameObject();

		reset();

		// Assigned after reset, so that first updateCamera uses whatever target was set in the
		// inspector and does nothing if it is null.
		targetTransform = defaultTargetTransform;

	}

	/// <summary>
	/// Puts the working offset back to the START values with zero look-ahead, then applies one
	/// eased step.
	/// </summary>
	public void reset()
	{
		_followDistanceX = followDistanceX_START;
		_followDistanceY = followDistanceY_START;
		_followDistanceZ = followDistanceZ_START;
		_lookAhead = 0f;
		updateCamera(false);
	}

	#region Event handlers

	void Awake()
	{
		addListeners();
	}

	void OnDestroy()
	{
		removeListeners();
	}

	#endregion

	// Update is called once per frame
	void Update () {

		// All offset easing waits for a target, but the dolly below still runs without one.
		if(targetTransform != null)
		{
			if(_cameraMode == cameraMode.game)
			{
				float f_lookAhead = lookAhead;

				// A noTurn death eases to (0, 2, 1.8) and other deaths to (0, 1, 1.6), at rate 10;
				// both death cases take priority over the GameCameraMode goals.
				if (PlayerMovement.isDying && (PlayerController.DeathReason == PlayerController.playerCollisionResult.noTurn))
				{
					_followDistanceX = Mathf.Lerp(_followDistanceX, 0, Time.deltaTime * 10);
					_followDistanceY = Mathf.Lerp(_followDistanceY, 2, Time.deltaTime * 10);
					_followDistanceZ = Mathf.Lerp(_followDistanceZ, 1.8f, Time.deltaTime * 10);
				} 
				else if (PlayerMovement.isDying)
				{
					_followDistanceX = Mathf.Lerp(_followDistanceX, 0, Time.deltaTime * 10);
					_followDistanceY = Mathf.Lerp(_followDistanceY, 1, Time.deltaTime * 10);
					_followDistanceZ = Mathf.Lerp(_followDistanceZ, 1.6f, Time.deltaTime * 10);
				}
				else if (!isRotateCamera)
				{
					switch (gameCameraMode)
					{
					// Rate 3 closes about 5% of the gap per frame at 60 fps.
					case GameCameraMode.Left:
						_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN_LEFT, Time.deltaTime * 3);
						_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN_LEFT, Time.deltaTime * 3);
						_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN_LEFT, Time.deltaTime * 3);
						f_lookAhead = lookAheadLeftRight;
						break;

					case GameCameraMode.Right:
						_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN_RIGHT, Time.deltaTime * 3);
						_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN_RIGHT, Time.deltaTime * 3);
						_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN_RIGHT, Time.deltaTime * 3);
						f_lookAhead = lookAheadLeftRight;
						break;

					case GameCameraMode.Up:
						_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN, Time.deltaTime * 3);
						_followDistanceY = Mathf.Lerp(_followDistanceY, 1.2f, Time.deltaTime * 3);
						_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN, Time.deltaTime * 3);
						break;

					case GameCameraMode.Down:
						_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN, Time.deltaTime * 3);
						_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN, Time.deltaTime * 3);
						// Z is negated in updateCamera, so a goal of -0.1 puts the camera 0.1 in
						// front of the target rather than behind it.
						_followDistanceZ = Mathf.Lerp(_followDistanceZ, -0.1f, Time.deltaTime * 3);
						break;

					default:
						_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_RUN, Time.deltaTime * 3);
						_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_RUN, Time.deltaTime * 3);
						_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_RUN, Time.deltaTime * 3);
						break;
					}
				}
				// Goal is lookAheadLeftRight in Left and Right and lookAhead otherwise; it eases
				// at rate 2 even while dying.
				_lookAhead = Mathf.Lerp(_lookAhead, f_lookAhead, Time.deltaTime * 2);
			}

			if(_cameraMode == cameraMode.tunnel)
			{
				// Rate is 10 or 25 by game series type; any other series leaves it at 0, so the
				// tunnel values do not move.
				float f_damp = 0;

				if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.Soccer_Run)
				{
					f_damp = 10;
				}
				else if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run)
				{
					f_damp = 25;
				}

				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_TUNNEL, Time.deltaTime * f_damp);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_TUNNEL, Time.deltaTime * f_damp);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_TUNNEL, Time.deltaTime * f_damp);
				_lookAhead = Mathf.Lerp(_lookAhead, lookAhead, Time.deltaTime * f_damp);
			}

			if(_cameraMode == cameraMode.characterStore)
			{
				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_CHAR_STORE, Time.deltaTime * 10);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_CHAR_STORE, Time.deltaTime * 10);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_CHAR_STORE, Time.deltaTime * 10);
				_lookAhead = Mathf.Lerp(_lookAhead, 0, Time.deltaTime * 10);
			}

			if(_cameraMode == cameraMode.characterStore_upgrade)
			{
				_followDistanceX = Mathf.Lerp(_followDistanceX, followDistanceX_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_followDistanceY = Mathf.Lerp(_followDistanceY, followDistanceY_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_followDistanceZ = Mathf.Lerp(_followDistanceZ, followDistanceZ_CHAR_STORE_UPGRADE, Time.deltaTime * 10);
				_lookAhead = Mathf.Lerp(_lookAhead, 0, Time.deltaTime * 10);
			}
			
			updateCamera(false);
		}

		// Example: with dollyFOV 80 and a curve value of 0.5, the field of view is 60 + 20 × 0.5 =
		// 70; the clamp lets dollyTimer equal dollyTime exactly, which ends the dolly.
		if(enabledDolly)
		{
			dollyTimer += Time.deltaTime;
			dollyTimer = Mathf.Clamp(dollyTimer,0,dollyTime);

			camera.fieldOfView = 60 + (dollyFOV - 60)*dollyCurve.Evaluate(dollyTimer/dollyTime);
			if(dollyTimer == dollyTime)
			{
				dollyTimer = 0;
				enabledDolly = false;
				camera.fieldOfView = 60;
			}
		}

	}

	/// <summary>
	/// With snap true, the camera copies the anchor pose; with snap false, it slerps part of the
	/// way using the mode's damp.
	/// </summary>
	void updateCamera(bool snap)
	{
		if(targetTransform != null)
		{
			Transform t_target = targetTransform;
			if(_cameraMode == cameraMode.game)
			{
				// While jumping with active players, follows the first controller returned by
				// ChangeDetectPlayerToTop instead of targetTransform.
				if(PlayerMovement.instance.playerJump > 0f && PlayerMovement.instance.GetActivePlayerControllers().Length > 0)
				{
					t_target = PlayerMovement.instance.ChangeDetectPlayerToTop(PlayerMovement.instance.GetActivePlayerControllers())[0].transform;
				}
			}

			_anchor.transform.position = t_target.position;
			_anchor.transform.rotation = t_target.rotation;

			// Translate works in the anchor's own space, so the offset turns with the target; X 0,
			// Y 2, Z 3 gives 2 up and 3 behind.
			_anchor.transform.Translate(new Vector3(_followDistanceX, _followDistanceY, -_followDistanceZ));

			Vector3 lookFrom = t_target.position + (t_target.forward * _lookAhead);
			// Aiming at a point _lookAhead ahead along forward makes the anchor's rotation the
			// desired camera rotation.
			_anchor.transform.LookAt(lookFrom);

			if(!snap)
			{
				if(_cameraMode == cameraMode.game)
				{
					_damp = damp_RUN;
					_damp_ROTATE = damp_RUN;
				}
				else if(_cameraMode == cameraMode.characterStore)
				{
					_damp = damp_CHAR_STORE;
					_damp_ROTATE = damp_CHAR_STORE;
				}
				else if(_cameraMode == cameraMode.characterStore_upgrade)
				{
					_damp = damp_CHAR_STORE_UPGRADE;
					_damp_ROTATE = damp_CHAR_STORE_UPGRADE;
				}
				else if(_cameraMode == cameraMode.title)
				{
					_damp = damp_START;
					_damp_ROTATE = damp_START;
				}
				else if(_cameraMode == cameraMode.tunnel)
				{
					_damp = damp_TUNNEL;
					_damp_ROTATE = damp_TUNNEL;
				}

				// The fraction is clamped to 0..1, so when deltaTime × damp is 1 or more, the
				// camera lands on the anchor.
				transform.position = Vector3.Slerp(transform.position, _anchor.transform.position, Time.deltaTime * _damp);
				transform.rotation = Quaternion.Slerp(transform.rotation, _anchor.transform.rotation, Time.deltaTime * _damp_ROTATE);
			}
			else
			{
				transform.position = _anchor.transform.position;
				transform.rotation = _anchor.transform.rotation;
			}

			// Applied after the move, so title mode holds a fixed position and yaw every frame,
			// whatever the anchor says.
			if(_cameraMode == cameraMode.title)
			{
				transform.position = new Vector3(-0.3254308f,1.045843f,-2.093247f);
				transform.eulerAngles = new Vector3(0,164.6f,0);
			}
		}
	}

	#region Listeners

	/// <summary>
	/// Two handlers share OnThemeChangeCompleted and run in the order added, so the old particle
	/// object is destroyed before the new one is spawned.
	/// </summary>
	void addListeners()
	{
		GameController.OnPrepareRun += onPrepareRun;
		GameController.OnGameStateChanged += onGameStateChanged;
		PlayerMovement.OnTunnelEntered += onTunnelEntered;
		RoadController.OnThemeChangeCompleted += onSwitchThemesBegin;
		RoadController.OnThemeChangeCompleted += onThemeChangeCompleted;
		GameController.OnGameStateChanged += HandleGameControllerOnGameStateChanged;
		PlayerController.OnBoostStarted += HandleOnBoost;
	}

	/// <summary>
	/// Must mirror addListeners, since the events are static and would otherwise keep calling a
	/// destroyed component.
	/// </summary>
	void removeListeners()
	{
		GameController.OnPrepareRun -= onPrepareRun;
		GameController.OnGameStateChanged -= onGameStateChanged;
		PlayerMovement.OnTunnelEntered -= onTunnelEntered;
		RoadController.OnThemeChangeCompleted -= onSwitchThemesBegin;
		RoadController.OnThemeChangeCompleted -= onThemeChangeCompleted;
		GameController.OnGameStateChanged -= HandleGameControllerOnGameStateChanged;
		PlayerController.OnBoostStarted -= HandleOnBoost;
	}

	/// <summary>
	/// The title-to-game switch starts the orbit; the theme particles are parented to the main
	/// camera so they travel with it.
	/// </summary>
	void onPrepareRun()
	{
		resetSkybox();
		targetTransform = GameController.GetInstance().playerHolder.transform;
		SwitchCamMode(cameraMode.game);

		if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].particlesOnCam)
		{
			particleOnCam = Instantiate(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].particlesOnCam,Camera.main.transform.position,Camera.main.transform.rotation) as GameObject;
			particleOnCam.transform.parent = Camera.main.transform;
		}
	}

	/// <summary>
	/// Store goes through the camMode setter; the start menu restores START offsets, the default
	/// target and title mode, and drops the theme particles.
	/// </summary>
	void onGameStateChanged(GameController.gameState oldState,GameController.gameState newState)
	{
		if(newState == GameController.gameState.store)
		{
			camMode = cameraMode.characterStore;
		}
		else if(newState == GameController.gameState.startMenu)
		{
			reset();
			targetTransform = defaultTargetTransform;
			SwitchCamMode(cameraMode.title);
			if(particleOnCam)
			{
				Destroy(particleOnCam);
			}
		}
	}

	/// <summary>
	/// Transitions to or from tunnel have no snap rule, so Update's easing carries the change.
	/// </summary>
	void onTunnelEntered(bool b)
	{
		if(b)
		{
			SwitchCamMode(cameraMode.tunnel);
		}
		else
		{
			SwitchCamMode(cameraMode.game);
		}
	}

	void resetSkybox()
	{
		if(_skybox != null)
		{
			// Copies the current theme's t_skybox into the first four face slots named in
			// shaderFaceParams.
			for(int i=0; i<4; i++)
			{
				if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox != null)
				{
					_skybox.material.SetTexture(shaderFaceParams[i],RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
				}
			}
		}
	}

	/// <summary>
	/// Reads the current theme from RoadController rather than from rt.
	/// </summary>
	void onSwitchThemesBegin(RoadTheme rt)
	{
		if(_skybox != null)
		{

			for(int i=0; i<4; i++)
			{
				if(RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox != null)
				{
					_skybox.material.SetTexture(shaderFaceParams[i],RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].t_skybox);
				}
			}
		}

		if(particleOnCam)
		{
			Destroy(particleOnCam);
		}
	}

	void onThemeChangeCompleted(RoadTheme rt)
	{
		if(rt.particlesOnCam)
		{
			particleOnCam = Instantiate(rt.particlesOnCam,Camera.main.transform.position,Camera.main.transform.rotation) as GameObject;
			particleOnCam.transform.parent = Camera.main.transform;
		}
	}

	#endregion

	#region Cam Mode

	/// <summary>
	/// The first matching rule wins; transitions with no rule only change the mode and leave the
	/// motion to Update. _cameraMode is set first so UpdateSnap reads the new mode's goals.
	/// </summary>
	void SwitchCamMode(cameraMode mode)
	{
		cameraMode previous = _cameraMode;
		_cameraMode = mode;

		if(previous == CameraController.cameraMode.title && mode == CameraController.cameraMode.characterStore && snap_START_CHAR_STORE)
		{
			UpdateSnap();
			updateCamera(true);
		}
		else if(previous == cameraMode.characterStore && mode == CameraController.cameraMode.title && snap_CHAR_STORE_START)
		{
			UpdateSnap();
			updateCamera(true);

		}
		else if(previous == cameraMode.characterStore_upgrade && mode == CameraController.cameraMode.title && snap_CHAR_STORE_START)
		{
			UpdateSnap();
			updateCamera(true);
		}
		else if(previous == CameraController.cameraMode.title && mode == CameraController.cameraMode.game && snap_START_RUN)
		{
			UpdateSnap();
			updateCamera(true);
			StartCoroutine("SetRotateCamera");
		}
		else if(previous == CameraController.cameraMode.title && mode == CameraController.cameraMode.game)
		{
			StartCoroutine("SetRotateCamera");
		}
		else if(previous == CameraController.cameraMode.characterStore && mode == CameraController.cameraMode.characterStore && snap_CHAR_STORE_CHAR_STORE)
		{
			UpdateSnap();
			updateCamera(true);
		}
	}

	/// <summary>
	/// Sets the working values to the current mode's goals so updateCamera(true) lands on them;
	/// title has no branch and keeps the current values.
	/// </summary>
	void UpdateSnap()
	{
		if(_cameraMode == cameraMode.game)
		{
			_followDistanceX = followDistanceX_RUN;
			_followDistanceY = followDistanceY_RUN;
			_followDistanceZ = followDistanceZ_RUN;
			_lookAhead = lookAhead;
		}

		if(_cameraMode == cameraMode.tunnel)
		{
			float f_damp = 0;

			if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.Soccer_Run)
			{
				f_damp = 10;
			}
			else if(GameCharSceneSetting.GetGameCharSceneSetting().getGameSeriesType() == GameSeries.AstroBoy_Run)
			{
				f_damp = 25;
			}

			_followDistanceX = followDistanceX_TUNNEL;
			_followDistanceY = followDistanceY_TUNNEL;
			_followDistanceZ = followDistanceZ_TUNNEL;
			_lookAhead = lookAhead;
		}

		if(_cameraMode == cameraMode.characterStore)
		{
			_followDistanceX = followDistanceX_CHAR_STORE;
			_followDistanceY = followDistanceY_CHAR_STORE;
			_followDistanceZ = followDistanceZ_CHAR_STORE;
			_lookAhead = 0;
		}

		if(_cameraMode == cameraMode.characterStore_upgrade)
		{
			_followDistanceX = followDistanceX_CHAR_STORE_UPGRADE;
			_followDistanceY = followDistanceY_CHAR_STORE_UPGRADE;
			_followDistanceZ = followDistanceZ_CHAR_STORE_UPGRADE;
			_lookAhead = 0;
		}
	}

	#endregion
		
	/// <summary>
	/// Orbits the base offset (followDistanceX_RUN, 0.9, 1.5) about rotatePivot around Y. The angle
	/// grows by rotateAngle × deltaTime + 1 each frame: at 60 fps with rotateAngle 60, that is 2
	/// degrees a frame, so 180 frames or about 3 seconds. Afterwards Update eases from the last
	/// orbit point toward the run goals.
	/// </summary>
	IEnumerator SetRotateCamera ()
	{
		isRotateCamera = true;
		float i = 0;

		while (i < 360)
		{
			Vector3 circularFollow = RotatePointAroundPivot(new Vector3(followDistanceX_RUN, 0.9f, 1.5f), rotatePivot, new Vector3(0, i, 0));
			_followDistanceX = circularFollow.x;
			_followDistanceY = circularFollow.y;
			_followDistanceZ = circularFollow.z;
			_lookAhead = rotateLookAhead;
			yield return null;
			i += rotateAngle * Time.deltaTime;
			i++;
		}
		isRotateCamera = false;
	}

	IEnumerator SetFreezeCamera ()
	{
		// WaitForSeconds counts scaled time, so at 0.7 a freezeTime of 0.5 lasts about 0.71 real
		// seconds.
		Time.timeScale = 0.7f;
		isFreezePosition = true;
		_damp = 3;
		_damp_ROTATE = damp_ROTATE;
		yield return new WaitForSeconds(freezeTime);
		isFreezePosition = false;
		Time.timeScale = 1;

		// Raises _damp from 3 toward damp_RUN at rate 2 until it reaches 95% of it, then sets both
		// damps exactly.
		while (_damp < damp_RUN * 0.95f)
		{
			_damp = Mathf.Lerp(_damp, damp_RUN, Time.deltaTime * 2);
			yield return null;
		}
		_damp = damp_RUN;
		_damp_ROTATE = damp_RUN;
	}

	/// <summary>
	/// Rotation slerp speed while SetFreezeCamera holds the slow motion.
	/// </summary>
	public float damp_ROTATE = 2;
	public float rotateCameraMultiplyer = 1;
	float _rotataCameraMultiplyer;
	float _damp_ROTATE;

	public float freezeTime = 0.5f;
	public float rotateAngle = 60;
	bool isRotateCamera;
	public float rotateLookAhead;
	public Vector3 rotatePivot;

	public bool isFreezePosition;
	public bool dollyMode;
	bool enabledDolly;
	public AnimationCurve dollyCurve;
	public float dollyTime;
	float dollyTimer;
	public float dollyFOV;

	/// <summary>
	/// Example: point (1,0,0), pivot zero and angles (0,90,0) give (0,0,-1).
	/// </summary>
	Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
		Vector3 dir = point - pivot;	// get point direction relative to pivot
		dir = Quaternion.Euler(angles) * dir;	// rotate it
		point = dir + pivot;	// calculate rotated point
		return point;	// return it
	}
}
