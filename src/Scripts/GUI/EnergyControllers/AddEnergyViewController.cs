/*
 * Mirrors PlayerData energy onto five counter sprites, redrawing on every OnEnergyChanged event.
 */
using UnityEngine;

public class AddEnergyViewController : MonoBehaviour {
    public UISprite[] counter;

    void Awake(){
        PlayerData.OnEnergyChanged += ResetCounter;
        ResetCounter(PlayerData.energy);
    }

    void OnDestroy(){
        PlayerData.OnEnergyChanged -= ResetCounter;
    }

    /// <summary>
    /// Energy 3 shows sprites 0 to 2 and hides 3 and 4; counter needs at least five entries.
    /// </summary>
    void ResetCounter(int c){
        int energy = c;

        for(int i = 1 ; i<=5 ; i++){
            counter[i-1].gameObject.SetActive(i <= (energy));
        }
    }
}
