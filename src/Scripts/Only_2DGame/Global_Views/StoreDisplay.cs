/*
 * Shows the current coin balance every frame while active. On enable, it shows either the
 * back-to-menu button or the character-store button, depending on whether the game is restarting.
 */
using UnityEngine;

public class StoreDisplay : MonoBehaviour
{

    public UILabel availableCoins;
    public GameObject backMainMenuBtn;
    public GameObject toCharStoreBtn;
    void Update()
    {
        if (transform.gameObject.active == true)
        {
            this.availableCoins.text = PlayerData.currency.ToString("D6");
        }
    }

    void OnEnable()
    {
        backMainMenuBtn.SetActive(!GameController.GetInstance().isRestartingGame);
        toCharStoreBtn.SetActive(GameController.GetInstance().isRestartingGame);
    }
}
