using UnityEngine;

// Turns a touch swipe (mouse button 0 down, a move, then up) into the runners' swipe actions.
public class InputController : MonoBehaviour
{
	public enum inputAction
	{
		swipeLeft,
		swipeRight,
		swipeUp,
		swipeDown
	}

	public static event System.Action<inputAction> InputEvent;

	public bool initialized;
	public float minSwipeDistance = 30f;

	private static InputController _instance;
	private Vector3 _touchStart;
	private bool _touching;

	public static InputController GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
		// the runners of a scene loaded before are gone with it; this scene's hook on once it is initialized
		InputEvent = null;
	}

	void Start()
	{
		initialized = true;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_touching = true;
			_touchStart = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0) && _touching)
		{
			_touching = false;
			Vector3 swipe = Input.mousePosition - _touchStart;
			if (swipe.magnitude >= minSwipeDistance)
			{
				if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
				{
					raise(swipe.x < 0f ? inputAction.swipeLeft : inputAction.swipeRight);
				}
				else
				{
					raise(swipe.y > 0f ? inputAction.swipeUp : inputAction.swipeDown);
				}
			}
		}
	}

	void raise(inputAction action)
	{
		if (InputEvent != null)
		{
			InputEvent(action);
		}
	}
}
