using UnityEngine;

// A stamp of the daily bonus page, with the button tween that hides it.
public class DialogInfo : MonoBehaviour {
	public UIButtonTween uib_Hide;
}
