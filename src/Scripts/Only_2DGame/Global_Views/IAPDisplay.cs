/*
 * Each frame while active, shows PlayerData.currency zero-padded to six digits (1234 becomes
 * 001234).
 */
using UnityEngine;

public class IAPDisplay : MonoBehaviour
{

    public UILabel availableCoins;

    void Update()
    {
        if (transform.gameObject.active == true)
        {
            this.availableCoins.text = PlayerData.currency.ToString("D6");
        }
    }
}
