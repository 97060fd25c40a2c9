/*
 * Moves the player group along a chain of road cells each frame. Progress through the current cell
 * grows by speed times frame time, and when it reaches 1 the component asks RoadController to add
 * and release cells, then moves into the neighbour in the pending direction. Swipe input from
 * InputController chooses turns, jumps and slides, and a turn that is not valid yet can be queued
 * for the next cell. Jump, duck and stumble are timers running from 1 down to 0, and their length
 * shrinks as speed rises. The child PlayerController flagged detectDeath is swapped to the front,
 * and its state gates input and movement. Reset must set currentCell before anything moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour {

	/// <summary>
	/// Largest sideways offset from tilt; the tilt target is clamped to plus or minus 0.4 units.
	/// </summary>
	private const float _xExtent = 0.4f;
	/// <summary>
	/// Accelerometer x reading that gives full tilt. A reading of 0.075 gives 0.5 of the extent,
	/// which is 0.2 units.
	/// </summary>
	private float _maxMobileAccelerationX = 0.15f;
	/// <summary>
	/// Vector3.zero is read as "no previous frame", and flight height smoothing is skipped while it
	/// holds that value.
	/// </summary>
	private Vector3 _positionLastFrame = Vector3.zero;
    public GameController gameController;

	public GameObject football;

	/// <summary>
	/// Makes sure InputEvent is subscribed only once, on the first frame when all controllers are
	/// ready.
	/// </summary>
	private bool _eventsHooked;
	private bool _isBoosting;
	/// <summary>
	/// Value of distanceTravelled when the boost began; updateBoost measures the boost length from
	/// here.
	/// </summary>
	private int _boostDistanceStart;
	/// <summary>
	/// Raised with false in changeCell when the player moves from a tunnel-interior cell into an
	/// I_Tile_Tunnel cell.
	/// </summary>
	public static System.Action<bool> OnTunnelEntered;
	
	public float playerDuck {
		get {return _playerDuck;}
	}

	public float tilt {
		get {return _tilt;}
	}
	
	public bool isBoosting {
		get {return _isBoosting;}
	}

	public float playerJump {
		get { return _playerJump; }
	}

	public float playerStumble {
		get { return _playerStumble; }
	}

	public float playerSpeed {
		get { return _playerSpeed; }
	}
	
	/// <summary>
	/// Fraction of the current cell already covered. When it reaches 1, the excess carries into the
	/// next cell.
	/// </summary>
	private float _cellProgress;
	public float cellProgress {
		get { return _cellProgress; }
		private set { _cellProgress = value; }
	}
	
	/// <summary>
	/// Shifted down by 1 together with cellProgress when the cell changes, so the pair stays
	/// comparable. For example, 0.95 and 1.03 become -0.05 and 0.03.
	/// </summary>
	private float _cellProgressLastFrame;
	public float cellProgressLastFrame {
		get { return _cellProgressLastFrame; }
		private set { _cellProgressLastFrame = value; }
	}
	
	/// <summary>
	/// True only in frames in which UpdateMovement moved into a new cell.
	/// </summary>
	private bool _cellProgressAdvancedThisFrame;
	public bool cellProgressAdvancedThisFrame {
		get { return _cellProgressAdvancedThisFrame; }
		private set { _cellProgressAdvancedThisFrame = value; }
	}

	/// <summary>
	/// The stumble, jump and duck fields below are timers set to 1 and counted down to 0 in
	/// UpdateMovement.
	/// </summary>
	private float _playerSpeed;
	private float _playerStumble;
	private float _playerJump;
	private float _playerVelocityY;

	private float _tilt;
	private float _playerDuck;

	/// <summary>
	/// Holds a jump or slide asked for while another action runs. It fires once the blocking timer
	/// reaches 0.
	/// </summary>
	private bool _pendingJump;
	private bool _pendingDuck;
	
	private RoadCell _currentCell;
	
	public RoadCell currentCell {
		get { return _currentCell; }
		private set { _currentCell = value; }
	}
	
	private RoadCell.cellDirection _currentDirection;
	
	public RoadCell.cellDirection currentDirection {
		get { return _currentDirection; }
		private set { _currentDirection = value; }
	}
	
	/// <summary>
	/// Direction in which the player will leave the current cell. currentDirection takes this value
	/// once progress passes half the cell.
	/// </summary>
	private RoadCell.cellDirection _pendingDirection;
	
	public RoadCell.cellDirection pendingDirection {
		get { return _pendingDirection; }
		private set { _pendingDirection = value; }
	}
	
	/// <summary>
	/// A turn that is not valid on the current cell but is valid on the cell ahead. It becomes
	/// pendingDirection right after the next cell change.
	/// </summary>
	private RoadCell.cellDirection _nextPendingDirection;
	
	public RoadCell.cellDirection nextPendingDirection {
		get { return _nextPendingDirection; }
		private set { _nextPendingDirection = value; }
	}
	
	private bool _isPendingNextDirection;
	
	public bool isPendingNextDirection {
		get { return _isPendingNextDirection; }
		private set { _isPendingNextDirection = value; }
	}
	
	public string pickUpPowerUpSFXName = "penguin_yeah";
	private float _targetTilt;
    public int currentDeathDetectPlayerIndex;

    public AudioClip audioSlide;
    public AudioClip audioFall;
    public AudioClip audioJump;
    public AudioClip audioSplat;
    public AudioClip audioStumble;
    public AudioClip audioTurn;
    public AudioClip audioCaughtByBear;
    public AudioClip audioPickPowerup;
    public AudioClip audioShield;

    /// <summary>
    /// Whole cells entered since Reset; distanceTravelled builds on it.
    /// </summary>
    private int cellsTraversed;

    /// <summary>
    /// Set in Awake, so it refers to the last PlayerMovement that woke.
    /// </summary>
    public static PlayerMovement instance;
    public static Quaternion lastRotation;
    public bool isChangingChar;
    public PlayerController.playerCollisionResult deathReason;
    /// <summary>
    /// When set, EnableBall refuses to show the ball again. Reset and setNextPlayer clear it.
    /// </summary>
    public static bool isDying;
	
	/// <summary>
	/// Clips are looked up by name once. pickUpPowerUpSFXName is read here, so a later change to it
	/// does not swap the clip.
	/// </summary>
	void Awake()
	{
        audioSlide = AudioContainer.getAudioClip("game_slide");
        audioFall = AudioContainer.getAudioClip("game_fall_hole");
        audioJump = AudioContainer.getAudioClip("game_jump");
        audioSplat = AudioContainer.getAudioClip("game_hit_obstacle");
        audioStumble = AudioContainer.getAudioClip("game_tripping");
        audioTurn = AudioContainer.getAudioClip("turn");
        audioCaughtByBear = AudioContainer.getAudioClip("game_chew");
        audioPickPowerup = AudioContainer.getAudioClip(pickUpPowerUpSFXName);
        audioShield = AudioContainer.getAudioClip("game_shield");

		instance=this;
	}

	/// <summary>
	/// Starts a boost measured from the current distance; updateBoost ends it.
	/// </summary>
	public void onBoostStarted()
	{
		_boostDistanceStart = distanceTravelled;
		_isBoosting = true;
	}

	/// <summary>
	/// Whole cells plus the truncated part of the current cell. For example, with 10 units per
	/// cell, 7 cells and progress 0.45, the result is 70 + (int)4.5 = 74.
	/// </summary>
	public int distanceTravelled
	{

		get { return cellsTraversed * GlobalSettings.GetInstance().roadDistancePerCell + (int)(cellProgress * GlobalSettings.GetInstance().roadDistancePerCell); }

	}

	/// <summary>
	/// Puts the run back at the first road cell facing north and clears all timers and flags. In
	/// the opening and playing states it expects at least three child PlayerControllers.
	/// </summary>
	public void Reset()
	{
		currentDirection = pendingDirection = RoadCell.cellDirection.north;
		_isBoosting = _pendingDuck = _pendingJump = isDying = false;
		_tilt = 0f;
		currentCell = RoadController.GetInstance().roadCells[0];
		_cellProgress = _cellProgressLastFrame = 0f;
		currentDeathDetectPlayerIndex = cellsTraversed = 0;

        // Speed starts at the lower bound that UpdateMovement later clamps to.
        _playerSpeed = GlobalSettings.GetInstance().playerSpeedStart;

        if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.transform.position = currentCell.position;
        }
        else
        {
            gameController.floor.SetActive(false);
        }

		football.transform.localScale = new UnityEngine.Vector3(2, 2, 2);
		PlayerController[] list = this.GetComponentsInChildren<PlayerController>();

        if (gameController.currentGameState == GameController.gameState.opening || gameController.currentGameState == GameController.gameState.playing)
        {
            // The three runners form a staggered group behind the leader at the local origin.
            list[0].transform.localPosition = new Vector3(0, 0f, 0);
            list[1].transform.localPosition = new Vector3(-0.15f, 0f, -0.35f);
            list[2].transform.localPosition = new Vector3(0.1f, 0f, -0.50f);
        }
        else
        {
            for (int i = 0; i < list.Length; i++)
            {
                Transform t = list[i].transform;
                // Outside the opening and playing states, runners are placed 1000 units apart on
                // z: -3, 997, 1997 and so on.
                t.position = new Vector3(0f, 0.8f, (-3f) + (1000f * i));
            }
        }

		// The first controller becomes the death detector that ChangeDetectPlayerToTop looks for.
		list[0].detectDeath = true;

        if (gameController.currentGameState == GameController.gameState.opening || gameController.currentGameState == GameController.gameState.playing)
        {
            football.transform.position = new Vector3(0f, 1f, 0f);
        }
        else
        {
            // The ball is moved far behind the road when not in the opening or playing state.
            football.transform.position = new Vector3(0.15f, 1f, -30000f);
        }
	}
	
	/// <summary>
	/// Nothing moves or listens to input until gameController is assigned and both RoadController
	/// and InputController report initialized.
	/// </summary>
	void Update()
	{
        if (gameController != null && RoadController.GetInstance().initialized && InputController.GetInstance().initialized)
        {
            if (_eventsHooked == false)
            {
                InputController.InputEvent += InputEvent;
                _eventsHooked = true;
            }


            if (UnityEngine.Input.GetKeyDown(KeyCode.M))
            {
                // Pressing M adds one life through gameController.
                gameController.AddOneLife();
            }

            UpdateMovement();
        }
	}
	
	void UpdateMovement()
	{
        // Runs only in the playing state. It also needs a current cell, which Reset supplies.
        if (gameController.currentGameState != GameController.gameState.playing || _currentCell == null)    return;
		
        // After the swap, the death detector is at index 0. Movement stops while that runner is
        // dying or dead, or when no controller is enabled.
        PlayerController[] list = GetActivePlayerControllers();
        list = ChangeDetectPlayerToTop(list);
        if (list.Length > 0)
        {
            if (list[0].currentAction == PlayerAction.dying || list[0].currentAction == PlayerAction.dead)
            {
                return;
            }
        }
        else
        {
            return;
        }

		// Boost is checked against the distance reached by the end of the previous frame.
		updateBoost();

        if (GlobalSettings.GetInstance().playerSpeedUseLerp)
        {
            // The lerp moves speed toward the maximum by playerSpeedLerp × deltaTime × 0.001 of
            // the gap each frame. The other branch adds a fixed increment per second.
            _playerSpeed = Mathf.Lerp(_playerSpeed, GlobalSettings.GetInstance().playerSpeedMax, GlobalSettings.GetInstance().playerSpeedLerp * Time.deltaTime * 0.001f);
        }
        else
        {
            _playerSpeed += Time.deltaTime * GlobalSettings.GetInstance().playerSpeedIncrement;
        }

        // Either way, speed stays between playerSpeedStart and playerSpeedMax.
        _playerSpeed = Mathf.Clamp(_playerSpeed, GlobalSettings.GetInstance().playerSpeedStart, GlobalSettings.GetInstance().playerSpeedMax);
        _cellProgressLastFrame = _cellProgress;
        // Stumbling takes priority and divides speed by the slow factor. Otherwise a boost uses
        // its fixed speed, and a normal run uses playerSpeed. For example, 2 cells per second with
        // deltaTime 0.02 adds 0.04.
        _cellProgress += Time.deltaTime * (_playerStumble > 0f ? _playerSpeed / GlobalSettings.GetInstance().playerStumbleSlowFactor : _isBoosting ? GlobalSettings.GetInstance().playerBoostingSpeed : _playerSpeed);
		_cellProgressAdvancedThisFrame = false;

		// At most one cell change happens per frame. Any progress still at or above 1 is handled
		// on the next frame.
		if (_cellProgress >= 1f) {
            // The road is extended and trimmed relative to the cell being left, before the player
            // moves into the neighbour in pendingDirection.
            RoadController.GetInstance().createRandomCell();
			RoadController.GetInstance().releaseCells(_currentCell);
			_cellProgress = _cellProgress - 1f;
			_cellProgressLastFrame = _cellProgressLastFrame - 1f;
			changeCell(_currentCell.getNext(pendingDirection));

			// A turn queued on the previous cell now becomes the exit for the new cell.
			if (_isPendingNextDirection) {
				_isPendingNextDirection = false;
				pendingDirection = _nextPendingDirection;	
			}

			// While boosting or changing character, a T junction gets a random branch from
			// RoadController as its exit.
			if ((_isBoosting || isChangingChar) && _currentCell.type == RoadCell.cellType.T_Tile) {
				pendingDirection = RoadController.GetInstance().getDirectionAfterT_Random(_currentCell);
			}

			_cellProgressAdvancedThisFrame = true;
		} 
		// Turns take effect at the middle of the cell. From then on the T branch is marked visited
		// on every frame.
		if (_cellProgress > 0.5f) {
				currentDirection = pendingDirection;
			if (_currentCell.type == RoadCell.cellType.T_Tile && RoadController.GetInstance().hasTCell) {
				RoadController.GetInstance().markBranchVisited(_currentCell, currentDirection);
			}
		}

		// Position and rotation are interpolated along the cell from both the entry and exit
		// directions, then lifted 0.8 units.
		transform.position = _currentCell.getCellProgressPosition(_cellProgress, currentDirection, pendingDirection);
		transform.rotation = _currentCell.getCellProgressRotation(_cellProgress, currentDirection, pendingDirection);
		transform.Translate(Vector3.up * 0.8f);

		// In flight mode a boost raises the player by flightHeight, except on tunnel cells, and
		// the jump timer is not run down.
		if (isBoosting && GlobalSettings.GetInstance().flightMode) {
			if (_currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior && _currentCell.type != RoadCell.cellType.I_Tile_Tunnel){
				transform.Translate(Vector3.up * GlobalSettings.GetInstance().flightHeight);
			}
		}
		else if (_playerJump > 0f) {
			// The jump lasts playerJumpTime × start speed / current speed. For example, 0.8 × 10 /
			// 20 gives 0.4 s. Boosting scales each step by 0.7, which stretches the jump.
			_playerJump -= (Time.deltaTime/(GlobalSettings.GetInstance().playerJumpTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed)) * (isBoosting ? 0.7f : 1f);
			_playerJump = Mathf.Clamp01(_playerJump);
		}
		else if (_pendingJump) {
			_pendingJump = false;
			jump();
		}

		
		// In flight mode, a height change above 0.01 is eased from last frame's y. This keeps the
		// player from snapping when the flight height is added or removed.
		if (GlobalSettings.GetInstance().flightMode) {
			if (playerJump <= 0f || isBoosting) {
                if (_positionLastFrame != Vector3.zero)
                {
                    if (Mathf.Abs(_positionLastFrame.y - transform.position.y) > 0.01f)
                    {
                        transform.position = new Vector3(transform.position.x, Mathf.Lerp(_positionLastFrame.y, transform.position.y, Time.deltaTime * GlobalSettings.GetInstance()._playerFlightLerp), transform.position.z);
                    }
                }
			}
		}
		
		// Device tilt is scaled and clamped to ±_xExtent, then eased by playerTiltSensitivity
		// before the sideways shift.
		_targetTilt = Mathf.Clamp(Input.acceleration.x / _maxMobileAccelerationX, -1f, 1f) * _xExtent;
		_tilt = Mathf.Lerp(_tilt, _targetTilt, Time.deltaTime * GlobalSettings.GetInstance().playerTiltSensitivity);
		transform.Translate(Vector3.right * _tilt);

		// While ducking, the main camera's height is pulled toward the player at a rate of 5 per
		// second.
		if (_playerDuck > 0f)
		{
			_playerDuck -= Time.deltaTime / (GlobalSettings.GetInstance().playerDuckTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed);
			_playerDuck = Mathf.Clamp01(_playerDuck);
			Vector3 camPos = Camera.main.transform.position;
			camPos.y = Mathf.Lerp(camPos.y, transform.position.y, Time.deltaTime * 5);
			Camera.main.transform.position = camPos;
		}
		else if (_pendingDuck) {
			_pendingDuck = false;
			slide();
		}
		
		// Stumbling yaws the main camera by a random angle that shrinks as the stumble timer runs
		// down.
		if (_playerStumble > 0f) {
			_playerStumble -= Time.deltaTime / (GlobalSettings.GetInstance().playerStumbleTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed);
			_playerStumble = Mathf.Clamp01(_playerStumble);
			Camera.mainCamera.transform.Rotate(Vector3.up, Random.Range(_playerStumble * -GlobalSettings.GetInstance().playerCameraWobbleFactor, _playerStumble * GlobalSettings.GetInstance().playerCameraWobbleFactor));
		}
		
		// Outside T junctions, boost or character change steers by itself, taking the direction
		// the cell's path has at 0.75 progress.
		if (_isBoosting || isChangingChar) {
			if (_currentCell.type != RoadCell.cellType.T_Tile) {
				pendingDirection = _currentCell.getCellProgressDirection(0.75f, currentDirection, pendingDirection);
			}
		}

		// Stored after the tilt offset so the next frame's flight smoothing compares final
		// positions.
		this._positionLastFrame = transform.position;
	}

	void OnDestroy() {
		UnHook();
	}

	/// <summary>
	/// Removes this component from the static events so a destroyed player no longer receives
	/// calls.
	/// </summary>
	public void UnHook() {
		InputController.InputEvent -= InputEvent;
		PlayerController.OnBoostStarted -= onBoostStarted;
	}

	
	/// <summary>
	/// Ignored unless the game is playing and no utility button is pressed. Inside a tunnel, all
	/// input is dropped and tilt is set to zero.
	/// </summary>
	public void InputEvent(InputController.inputAction action) {
        if (gameController.currentGameState != GameController.gameState.playing ||
            gameController.isUtilButtonPressed) return;

        PlayerController[] list = GetActivePlayerControllers();
        list = ChangeDetectPlayerToTop(list);

		if(_currentCell.isTunnelInterior){
			_tilt = 0.0f;
			return;
		}
		switch (action) {
			case InputController.inputAction.swipeLeft:
				// A left swipe turns the heading a quarter turn counter-clockwise, for example
				// north to west. At most one of the four checks matches, because currentDirection
				// does not change here.
				if (list[0].currentAction == PlayerAction.dead || list[0].currentAction == PlayerAction.dying) return;

				if (currentDirection == RoadCell.cellDirection.north) pendingDirection = RoadCell.cellDirection.west;
				if (currentDirection == RoadCell.cellDirection.east) pendingDirection = RoadCell.cellDirection.north;
				if (currentDirection == RoadCell.cellDirection.south) pendingDirection = RoadCell.cellDirection.east;
				if (currentDirection == RoadCell.cellDirection.west) pendingDirection = RoadCell.cellDirection.south;
				// The cell reached by leaving the current cell along its own path, used to decide
				// whether the turn can be queued.
				RoadCell turnCheckCell = _currentCell.getNext(_currentCell.getCellProgressDirection(0.75f, _currentCell.direction, _currentCell.direction));
				
				// If the turn is not allowed here, it is queued when the next cell allows it.
				// Otherwise a running leader stumbles. Either way, the exit goes back to the
				// current heading.
				if (!_currentCell.isValidTurnDirection(pendingDirection)) {
					if (turnCheckCell != null && turnCheckCell.isValidTurnDirection(pendingDirection)) {
						_isPendingNextDirection = true;
						_nextPendingDirection = pendingDirection;
					}
					else {
						if (list[0].currentAction == PlayerAction.running) list[0].stumble();
					}
					pendingDirection = currentDirection;
				}
				break;
			// Mirror of the left swipe: the heading turns a quarter turn clockwise, for example
			// north to east, with the same queue-or-stumble check.
			case InputController.inputAction.swipeRight:
				if (list[0].currentAction == PlayerAction.dead || list[0].currentAction == PlayerAction.dying) return;
				if (currentDirection == RoadCell.cellDirection.north) pendingDirection = RoadCell.cellDirection.east;
				if (currentDirection == RoadCell.cellDirection.east) pendingDirection = RoadCell.cellDirection.south;
				if (currentDirection == RoadCell.cellDirection.south) pendingDirection = RoadCell.cellDirection.west;
				if (currentDirection == RoadCell.cellDirection.west) pendingDirection = RoadCell.cellDirection.north;
				RoadCell turnCheckCell2 = _currentCell.getNext(_currentCell.getCellProgressDirection(0.75f, _currentCell.direction, _currentCell.direction));
				
				if (!_currentCell.isValidTurnDirection(pendingDirection)) {
					if (turnCheckCell2 != null && turnCheckCell2.isValidTurnDirection(pendingDirection)) {
						_isPendingNextDirection = true;
						_nextPendingDirection = pendingDirection;
					}
					else {
						if (list[0].currentAction == PlayerAction.running) list[0].stumble();
					}
					pendingDirection = currentDirection;
				}
				break;
			case InputController.inputAction.swipeUp:
				if (list[0].currentAction == PlayerAction.dead || list[0].currentAction == PlayerAction.dying) return;
				jump();
				break;
			case InputController.inputAction.swipeDown:
				if (list[0].currentAction == PlayerAction.dead || list[0].currentAction == PlayerAction.dying) return;
				slide();
				break;
		}

	}

	/// <summary>
	/// Moves the player into newCell. The old cell is marked visited and not current, the floor
	/// follows the new cell's position, and the cell counter grows by one.
	/// </summary>
	public void changeCell(RoadCell newCell) {
		
		if (_currentCell != null) {
			_currentCell.visited = true;
			_currentCell.current = false;
		}
		
		if(_currentCell.isTunnelInterior && newCell.type == RoadCell.cellType.I_Tile_Tunnel && OnTunnelEntered != null)
			OnTunnelEntered(false);
		
		_currentCell = newCell;
		_currentCell.visited = true;
		_currentCell.current = true;

        if (RoadController.GetInstance().roadThemes[RoadController.GetInstance().roadThemesIndex].needShowFloor)
        {
            gameController.floor.SetActive(true);
            gameController.floor.transform.position = _currentCell.position;
        }
        else
        {
            gameController.floor.SetActive(false);
        }

		cellsTraversed++;

		// A non-empty cell message is passed on as a CellMessage event from the first enabled
		// controller.
		if (_currentCell.cellMessage != "")
		{
			PlayerController[] list = GetActivePlayerControllers();
			if (list.Length > 0)
			{
				list[0].raiseEvent(PlayerEventType.CellMessage, list[0]);
			}
		}
	}
	
	/// <summary>
	/// Starts a jump for every enabled runner, or buffers it if a jump is still running. Jumping is
	/// blocked while flying on a boost. Starting a jump cancels any duck.
	/// </summary>
	private void jump() {
		if (GlobalSettings.GetInstance().flightMode && isBoosting) return;
		if (_playerJump <= 0f) {
			_playerJump = 1f;
			_playerVelocityY = 0f;
			_playerDuck = 0f;

            PlayerController[] playerControllerList = GetActivePlayerControllers();
            // One clip index is drawn from the first controller's list and reused for every
            // runner, so the group plays matching clips.
            int randomRunIndex = Random.Range(0, playerControllerList[0].clipsJump.Count);

            playerControllerList = ChangeDetectPlayerToTop(playerControllerList);

			float delayJump = 0;
            foreach (PlayerController c in playerControllerList)
			{
				c.currentAction = PlayerAction.jumping;
				c.Jump(delayJump);
				if (!isBoosting && c.currentAction != PlayerAction.dead && c.currentAction != PlayerAction.dying)
				{
					List<AnimationClip> clips = new List<AnimationClip>();
					clips.Add(c.clipsJump[randomRunIndex]);
					c.playRandomAnimation(clips, GlobalSettings.GetInstance().playerJumpTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed);
				}
				// Each runner after the first jumps 0.1 s later than the one before it: 0, 0.1,
				// 0.2 and so on.
				delayJump += 0.1f;
			}
			transform.audio.clip = audioJump;
			audio.Play();
			
		}
		else {
			_pendingJump = true;
		}
	}

	/// <summary>
	/// Waits a random 0 to 1 second, then plays the clips with their length extended by that delay.
	/// </summary>
	IEnumerator DelayJump(PlayerController c, List<AnimationClip> anims)
	{
        float delay = Random.Range(0f, 1f);
        yield return new WaitForSeconds(delay);
        float time = GlobalSettings.GetInstance().playerJumpTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed;
        time += delay;
        c.playRandomAnimation(anims, time);
    }
	/// <summary>
	/// Hands death detection to the first enabled controller, gives it a changeCharTime of 2, and
	/// restores the formation for up to three runners. It also clears the dying state and the
	/// static death reason.
	/// </summary>
	public bool setNextPlayer()
	{
		PlayerController[] list = GetActivePlayerControllers();
		bool result = false;
		if (list.Length > 0)
		{
			list[0].detectDeath = true;
			list[0].changeCharTime = 2;
			list[0].transform.localPosition = new Vector3(0f, 0f, 0f);
			if (list.Length > 1)
			{
				list[1].transform.localPosition = new Vector3(-0.15f, 0f, -0.35f);
			}
			if (list.Length > 2)
			{
				list[2].transform.localPosition = new Vector3(0.1f, 0f, -0.50f);
			}
		}
		isDying = false;
		PlayerController.DeathReason = PlayerController.playerCollisionResult.none;
		return result;
	}
	
	/// <summary>
	/// A slide starts only when neither the jump nor the duck timer is running. Otherwise it is
	/// buffered in _pendingDuck.
	/// </summary>
	private void slide() {
		if (playerJump <= 0f && _playerDuck <= 0f) {
			_playerDuck = 1f;
          
            PlayerController[] playerControllerList = GetActivePlayerControllers();
            playerControllerList = ChangeDetectPlayerToTop(playerControllerList);

            int randomRunIndex = Random.Range(0, playerControllerList[0].clipsDuck.Count);
            foreach (PlayerController c in playerControllerList)
			{
				if (c.currentAction != PlayerAction.dead && c.currentAction != PlayerAction.dying)
				{
					c.currentAction = PlayerAction.sliding;
					if (!isBoosting)
					{
						List<AnimationClip> clips = new List<AnimationClip>();
                        clips.Add(c.clipsDuck[randomRunIndex]);
						c.playRandomAnimation(clips, GlobalSettings.GetInstance().playerDuckTime * GlobalSettings.GetInstance().playerSpeedStart / playerSpeed);
					}
					c.createEffect(c.effect_slide);
				}
			}
			this.audio.clip = audioSlide;
			audio.Play();
		}
		else {
			_pendingDuck = true;
		}
	}

	/// <summary>
	/// Sets the boost length: 800 with ahead2500, 150 with ahead1000, otherwise the value from
	/// StorePowerup. The countdown runs over the last playerSpeed×30 units. For example, with the
	/// end at 1000 and speed 2, it starts at 940, and at 986 the percentage is 14/28 = 0.5.
	/// </summary>
	private void updateBoost() {
		if (_isBoosting) {
			int boostDistance = 0;
			if (gameController.ahead2500Active)
			{
				boostDistance = 800;
			}
			else if (gameController.ahead1000Active)
			{
				boostDistance = 150;
			}
			else
			{
				boostDistance = StorePowerup.GetBoostDistance();
			}
			float boostDistanceEnd = _boostDistanceStart + boostDistance;
			if (distanceTravelled >= boostDistanceEnd - playerSpeed*30)
			{

                float percentage = (boostDistanceEnd - distanceTravelled) / (playerSpeed * 14f);
                gameController.countDownBoost(percentage);

			}
			else {

                gameController.puBoost.transform.localScale = gameController.puBoostScale;
			}

			// Reaching a tunnel interior ends the boost at once, without the ShortInvisible
			// powerup that a normal end grants.
			if (_currentCell.type == RoadCell.cellType.I_Tile_TunnelInterior)
			{
				_isBoosting = false;
                gameController.puBoost.gameObject.SetActiveRecursively(false);
                gameController.puBoost.transform.parent.FindChild("boostLabel").GetComponent<UILabel>().text = "";
                

                PlayerController[] list = GetComponentsInChildren<PlayerController>();

                foreach (PlayerController c in list)
                {
                    c.removePowerupEffect(PowerupsController.PowerupType.Boost);
                    c.playAnimation(c.clipsRun[0].name);
                    c.RemoveBus();
                }
				return;
			}
			// A normal end grants ShortInvisible, hides the boost UI, clears both ahead flags and
			// returns every runner to its run animation.
			if (distanceTravelled - _boostDistanceStart >= boostDistance && _currentCell.type != RoadCell.cellType.I_Tile_TunnelInterior) {
				_isBoosting = false;
                gameController.powerupEvent(PowerupsController.PowerupType.ShortInvisible, Vector3.zero, 0);
                gameController.puBoost.gameObject.SetActiveRecursively(false);
                gameController.puBoost.transform.parent.FindChild("boostLabel").GetComponent<UILabel>().text = "";
                gameController.ahead1000Active = false;
                gameController.ahead2500Active = false;

                PlayerController[] list = GetComponentsInChildren<PlayerController>();
                foreach (PlayerController c in list)
                {
                    c.removePowerupEffect(PowerupsController.PowerupType.Boost);
                    c.playAnimation(c.clipsRun[0].name);
                    c.RemoveBus();
                }
			}
		}
	}

    public void Resurrect()
    {

    }

    /// <summary>
    /// Sets both directions to the direction of the neighbouring cell in the pending direction.
    /// </summary>
    public void ResetDirection()
    {
        pendingDirection = currentDirection = currentCell.getNext(pendingDirection).direction;
    }

    /// <summary>
    /// Shows or hides the ball's first renderer together with the runners' "mesh" children. Nothing
    /// happens if the ball is already in the requested state. Showing is refused while dying and
    /// affects only enabled controllers. Hiding spares the avator.
    /// </summary>
    public void EnableBall(bool isEnable, PlayerController avator = null, bool _isDying = false)
    {
        if (_isDying)
        {
            isDying = true;
        }
        if (isEnable)
        {   
            if(!football.transform.FindChild("DM_ball").GetChild(0).renderer.enabled)
            {
                if(isDying)return;
                Debug.Log("Enable ball");
                football.transform.FindChild("DM_ball").GetChild(0).renderer.enabled = true;
                PlayerController[] list = GetActivePlayerControllers();
                foreach (PlayerController p in list)
                {
                    foreach (Transform t in p.transform)
                    {
                        if (t.name.Contains("mesh"))
                        {
                            if (p.enabled)
                            {
                                t.renderer.enabled = true;
                            }
                        }
                    }
                } 
            }
            
        }
        else
        {
            if (football.transform.FindChild("DM_ball").GetChild(0).renderer.enabled)
            {
                Debug.Log("Disable ball");
                football.transform.FindChild("DM_ball").GetChild(0).renderer.enabled = false;
                PlayerController[] list = GetComponentsInChildren<PlayerController>();
                foreach (PlayerController p in list)
                {
                    if (p != avator)
                    {
                        foreach (Transform t in p.transform)
                        {
                            if (t.name.Contains("mesh"))
                            {
                                t.renderer.enabled = false;
                            }
                        }
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// Swaps the last entry flagged detectDeath into index 0, changing the passed array in place.
    /// For example, flags false, false, true swap slots 0 and 2. With no flag set, the array is
    /// unchanged.
    /// </summary>
    public PlayerController[] ChangeDetectPlayerToTop(PlayerController[] array)
    {
        if (array.Length > 0)
        {
            int topIndex = 0;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i].detectDeath)
                {
                    topIndex = i;
                }
            }

            PlayerController temp = array[0];
            array[0] = array[topIndex];
            array[topIndex] = temp;


            return array;
        }
        return array;
    }

    /// <summary>
    /// Only enabled PlayerController components are kept, in the order GetComponentsInChildren
    /// returns them.
    /// </summary>
    public PlayerController[] GetActivePlayerControllers()
    {
        List<PlayerController> playerList = (new List<PlayerController>(transform.GetComponentsInChildren<PlayerController>()));
        playerList = playerList.FindAll(x => x.enabled == true);

        return playerList.ToArray();
    }

    /// <summary>
    /// Returns the first child controller flagged detectDeath, or null if none is flagged.
    /// </summary>
    public PlayerController GetActivePlayerController()
    {
        List<PlayerController> playerList = (new List<PlayerController>(transform.GetComponentsInChildren<PlayerController>()));
        return playerList.Find(x => x.detectDeath == true);
    }
}
