/*
 * Raises the static OnPPACompleted event with a string milestone id. Ids "1" to "3" come from
 * login days, checked on Start and whenever the app resumes, by comparing the current time with a
 * first-login date kept in PlayerData. Ids "4" to "7" come from run distance, checked each time
 * GameController raises OnGameFinishedDistance, which is subscribed in Awake and left in
 * OnDestroy.
 */
using UnityEngine;

public class PPAController : MonoBehaviour {
    public static System.Action<string> OnPPACompleted;

    private void Awake()
    {
        addListeners();
    }

    private void OnDestroy()
    {
        removeListeners();
    }

	void Start () {
        //告诉他第一次游戏的日期
        checkSecondDay();
	}

    private void addListeners()
    {
        GameController.OnGameFinishedDistance += checkDistancePPA;
    }

    private void removeListeners()
    {
        GameController.OnGameFinishedDistance -= checkDistancePPA;
    }

    void OnApplicationPause(bool b)
    {
        if (b == false)
        {
            checkSecondDay();
        }
    }


    void checkSecondDay()
    {
        // The first check stores the current time as the first-login date, so on that call the gap
        // is near zero and no id is raised.
        if (PlayerData.firstTimeLoginDate == string.Empty)
        {
            PlayerData.firstTimeLoginDate = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        int timeGap = 86400; //24*60*60
        System.TimeSpan t = TimeManager.GetCurrentDateTime() - System.DateTime.Parse(PlayerData.firstTimeLoginDate, System.Globalization.CultureInfo.InvariantCulture);
        float diffenceTime = (float)t.TotalSeconds;

        // Each window is one whole day wide: a gap of 100000 seconds lies in [86400, 172800) and
        // raises "1". A gap of four days or more, or a negative one, raises nothing, and the same
        // id is raised again on every check that falls inside its window.
        if (diffenceTime >= timeGap && diffenceTime < timeGap * 2)
        {
            if (OnPPACompleted != null) OnPPACompleted("1");
        }

        if (diffenceTime >= timeGap * 2 && diffenceTime < timeGap * 3)
        {
            if (OnPPACompleted != null) OnPPACompleted("2");
        }

        if (diffenceTime >= timeGap * 3 && diffenceTime < timeGap * 4)
        {
             if (OnPPACompleted != null) OnPPACompleted("3");
        }
    }

    //距离达到1000
    void checkDistancePPA(int distance)
    {
        if (OnPPACompleted == null) return;

        // The thresholds add up: a distance of 2500 raises "4" and then "5" in the same call.
        if (distance >= 1000)
        {
            if (OnPPACompleted != null) OnPPACompleted("4");
        }

        if (distance >= 2000)
        {
            if (OnPPACompleted != null) OnPPACompleted("5");
        }

        if (distance >= 3000)
        {
            if (OnPPACompleted != null) OnPPACompleted("6");
        }

        if (distance >= 4000)
        {
            if (OnPPACompleted != null) OnPPACompleted("7");
        }
    }
}
