/*
 * Shows energy as up to five counters. Below five it ticks a mm:ss recharge countdown every
 * second; at five or more it shows the surplus as "+n". The buy button shows at five or less, the
 * energy button above five.
 */
using UnityEngine;

public class EnergyViewController : MonoBehaviour {

	public GameObject energyBtn;
	public UILabel timer;
	public GameObject buyBtn;
	public GameObject[] counters;
	
	private int _cachedEnergy;

    void Awake(){
		PlayerData.OnEnergyChanged += setElements;
        _cachedEnergy = PlayerData.energy;
        setElements(_cachedEnergy);
    }

    void OnDestroy(){
		PlayerData.OnEnergyChanged -= setElements;
    }

	/// <summary>
	/// Energy 7 lights all counters, shows "+2" and the energy button; energy 3 lights three
	/// counters and starts the countdown.
	/// </summary>
	void setElements(int energy){
		_cachedEnergy = energy;
		ResetCounter(_cachedEnergy);
		if (_cachedEnergy < 5) {
			InvokeRepeating ("updateTimer", 0f, 1f);			
		} else {
			CancelInvoke("updateTimer");
			timer.text = "+" + (_cachedEnergy - 5);
		}

		buyBtn.SetActive(_cachedEnergy <= 5);
		energyBtn.SetActive(_cachedEnergy > 5);
	}

	void ResetCounter(int c){
		int energy = c;
		
		for(int i = 1 ; i<=5 ; i++){
			counters[i-1].gameObject.SetActive(i <= (energy));
		}		
	}


	/// <summary>
	/// 125.7 seconds remaining shows "02:05", since both parts are truncated and padded to two
	/// digits.
	/// </summary>
	void updateTimer() {
		float delta = EnergyController.GetInstance().getChargeRemainingSeconds();
		timer.text = ((int)(delta / 60))
			.ToString("D2") + ":" + ((int)(delta % 60))
			.ToString("D2");
	}
}
