// Stand-in of the NGUI toolkit: UISlider, UICheckbox, UIButtonMessage, UICamera, UIDraggableCamera, UIDragCamera.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float _value = 1f;

	public float sliderValue
	{
		get { return _value; }
		set
		{
			_value = Mathf.Clamp01(value);
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, _value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool _checked = true;

	public bool isChecked
	{
		get { return _checked; }
		set
		{
			_checked = value;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			receiver.SendMessage(functionName, _checked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		// A null target throws here, while NGUI's UIButtonMessage falls back to its own game
		// object when no target is set.
		if (enabled) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICamera : MonoBehaviour
{
	public static List<UICamera> mList = new List<UICamera>();

	void Awake()
	{
		mList.Add(this);
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
