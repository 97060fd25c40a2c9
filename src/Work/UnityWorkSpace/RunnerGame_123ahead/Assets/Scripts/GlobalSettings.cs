/*
 * Tuning values set in the Inspector, read by other scripts through GetInstance. GetInstance gives
 * the last instance whose Awake has run, and null before any has.
 */
using UnityEngine;

// The run's tuning values (speeds in cells a second, times in seconds at the start speed).
public class GlobalSettings : MonoBehaviour
{
	private static GlobalSettings _instance;

	public float playerSpeedStart = 1f;
	public float playerSpeedMax = 2.2f;
	public float playerSpeedIncrement = 0.01f;
	public float playerSpeedLerp = 1f;
	public bool playerSpeedUseLerp = false;
	public float playerJumpTime = 1f;
	public float playerJumpHeight = 0.25f;
	public float playerDuckTime = 1f;
	public float playerStumbleTime = 1f;
	public float playerStumbleSlowFactor = 2f;
	public float playerBoostingSpeed = 3f;
	public float playerTiltSensitivity = 5f;
	public float playerCameraWobbleFactor = 2f;
	public bool flightMode = false;
	public float flightHeight = 1.5f;
	public float _coinFlightLerp = 5f;
	public float _playerFlightLerp = 5f;
	public int roadDistancePerCell = 10;
	public float powerupAppearChance = 0.2f;
	/// <summary>
	/// A stamina pickup laid by RoadController carries a quarter of this amount.
	/// </summary>
	public float staminaPerGame = 100f;
	public float staminaDrainPerSecond = 2f;
	public float staminaPenaltyOnStumble = 0.1f;
	public bool unlockMissionsAtFinish = false;
	public bool saveMissionRewardsNonProgressively = false;
	public bool saveStatsAtQuit = true;

	public static GlobalSettings GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}
}
