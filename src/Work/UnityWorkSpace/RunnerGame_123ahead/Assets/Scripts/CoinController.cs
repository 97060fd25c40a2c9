/*
 * While enabled, each coin checks its distance on every stateChange event from a PlayerController.
 * A runner within 0.5 units collects it, hiding it and raising CoinEvent with its value and
 * position. A magnet runner within 4 units makes it glide toward that runner each frame. reset
 * returns a pooled coin to its place in the row.
 */
using UnityEngine;

// A coin on the road: a runner passing it, or the magnet pulling it in, collects it.
public class CoinController : MonoBehaviour
{
	public enum CoinValue
	{
		One,
		Two,
		Three
	}

	public static event System.Action<CoinValue, Vector3> CoinEvent;

	public CoinValue coinValue;

	private const float _collectDistance = 0.5f;
	private const float _magnetDistance = 4f;
	private Vector3 _localPosition;
	private Transform _pulledBy;

	void Awake()
	{
		// The place within the coin row, restored by reset.
		_localPosition = transform.localPosition;
	}

	void OnEnable()
	{
		PlayerController.PlayerEvent += playerEvent;
	}

	void OnDisable()
	{
		PlayerController.PlayerEvent -= playerEvent;
	}

	void Update()
	{
		if (_pulledBy != null)
		{
			transform.position = Vector3.Lerp(transform.position, _pulledBy.position, Time.deltaTime * 10f);
		}
	}

	public void reset(CoinValue value)
	{
		coinValue = value;
		_pulledBy = null;
		transform.localPosition = _localPosition;
		gameObject.SetActive(true);
	}

	void playerEvent(PlayerEventType eventType, PlayerController player)
	{
		if (eventType != PlayerEventType.stateChange)
		{
			return;
		}
		float distance = Vector3.Distance(transform.position, player.transform.position);
		if (distance < _collectDistance)
		{
			gameObject.SetActive(false);
			if (CoinEvent != null)
			{
				CoinEvent(coinValue, transform.position);
			}
		}
		else if (player.magnetActive && distance < _magnetDistance)
		{
			_pulledBy = player.transform;
		}
	}
}
