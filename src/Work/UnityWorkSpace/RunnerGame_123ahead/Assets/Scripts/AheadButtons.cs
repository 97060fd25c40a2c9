using UnityEngine;

// The run's Ahead 1000 and Ahead 2500 buttons, shown and hidden as GameController says.
public class AheadButtons : MonoBehaviour {
	public GameObject ahead1000Btn;
	public GameObject ahead2500Btn;

	void Awake()
	{
		GameController.OnAhead1000Visible += showAhead1000;
		GameController.OnAhead2500Visible += showAhead2500;
	}

	void OnDestroy()
	{
		GameController.OnAhead1000Visible -= showAhead1000;
		GameController.OnAhead2500Visible -= showAhead2500;
	}

	void showAhead1000(bool visible)
	{
		ahead1000Btn.SetActive(visible);
	}

	void showAhead2500(bool visible)
	{
		ahead2500Btn.SetActive(visible);
	}
}
