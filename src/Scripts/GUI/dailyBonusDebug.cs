/*
 * Debug button whose ddb setting picks one action on click: shifting or resetting the daily stamp
 * timer, granting 10000 vendor points, or resetting tutorial progress flags.
 */
using UnityEngine;

public class dailyBonusDebug : MonoBehaviour {
    public enum debugdb {
        addDay,
        resetDay,
        addCoin,
        tutorRest
    }

    public DailyBonusController dbc;
    public GameController gameController;
    public debugdb ddb;
    
    void OnClick()
    {
        if (ddb == debugdb.addDay) {
            PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(-88640).ToString();
            // Rechecks stamp collection right away against the shifted time.
            dbc.d_checkGetStamp();
        } else if (ddb == debugdb.resetDay) {
            // Clears collected stamps; the timer is not rechecked here.
            PlayerData.numCollectedStamp = 0;
            PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(88640).ToString();
        } else if (ddb == debugdb.addCoin) {
            GameController.d_OnVenderPointsReceived(10000);
        } else if (ddb == debugdb.tutorRest) {
            PlayerData.isFirstTimeInCharStore = true;
            PlayerData.currentRoadTutorialProgress = -1;
            RoadTutorialController.LatestTutorialTriggered = -1;
        }
    }
}
