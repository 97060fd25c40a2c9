/*
 * Closes the current menu view once an energy purchase succeeds.
 */
using UnityEngine;

public class BuyEnergyButton : MonoBehaviour {

    void Awake(){
    }

    void OnClick(){
        if(PurchaseController.GetInstance().tryBuyEnergy())
        {
            MenuController.GetInstance().PopView();
        }
    }
}
