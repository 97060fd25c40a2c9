/*
 * Regenerates energy up to a cap of 5, one unit every rechargeSec seconds, keeping both the energy
 * and the charge start time in PlayerData. Start credits what recharged while the game was closed,
 * then polls updateEnergyCharge once a second. The start time is also cached as a DateTime so
 * getChargeRemainingSeconds can count down from it without reparsing. Awake stores the instance
 * that GetInstance returns.
 */
using System;
using UnityEngine;

public class EnergyController : MonoBehaviour
{
    #region public feilds
    public float rechargeSec = 1080;
    #endregion
    #region private fields
    private static EnergyController _instance;

    private DateTime _cachedChargeStartTime;
    private int _cachedEnergy;
    #endregion

    #region static method
    public static EnergyController GetInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("EnergyController instace == null");
        }
        return _instance;
    }
    #endregion

    #region unity callback method
    void Awake()
    {
        _instance = this;
    }
    
    void Start()
    {
        // Get the start time
        string timeStr = PlayerData.energyChargeStartTime;

        // First time get here, there's no energy starttime
        if (!string.IsNullOrEmpty(timeStr))
        {
            // do the conversion
            DateTime time = DateTime.Parse(PlayerData.energyChargeStartTime);
            // ~~ Unity bug?
            // after update, change current game time, it will keep user's starttime unchange, 
            //but when use DateTime.Parse(PlayerData.energyChargeStartTime) to get last time, it will auto change time?
            float pastTime = (float)(TimeManager.GetCurrentDateTime() - time).TotalSeconds;
            // Example with rechargeSec 1080, energy 3 and 1500 seconds elapsed: the first pass
            // leaves 420, grants one unit and advances time by 1080; the second pass goes negative
            // and stops, so the stored start keeps the 420 seconds of partial progress.
            while (PlayerData.energy < 5)
            {
                pastTime -= rechargeSec;
                if (pastTime > 0f)
                {
                    PlayerData.energy++;
                    time = time.AddSeconds(rechargeSec);
                }
                else
                {
                    break;
                }
            }
            // Saved as text and read back with DateTime.Parse on the next Start.
            PlayerData.energyChargeStartTime = time.ToString();
            _cachedChargeStartTime = time;
        }
        else
        {
            // first time 
            DateTime currTime = TimeManager.GetCurrentDateTime();
            PlayerData.energyChargeStartTime = currTime.ToString();
            _cachedChargeStartTime = currTime;
        }

        _cachedEnergy = PlayerData.energy;
        // Repeat every second to credit energy while the game runs.
        InvokeRepeating("updateEnergyCharge", 0f, 1f);
    }

    void Update()
    {

    }
    #endregion

    void updateEnergyCharge()
    {

        if (_cachedEnergy < 5)
        {
            float delta = 0f;
            if ((delta = getChargeRemainingSeconds()) <= 0f)
            {
                while (delta < 0f && PlayerData.energy < 5)
                {
                    delta += rechargeSec;
                    PlayerData.energy++;
                    PlayerData.energyChargeStartTime = TimeManager.GetCurrentDateTime().ToString();
                    _cachedChargeStartTime = TimeManager.GetCurrentDateTime();
                }
            }
        }
        
    }

    public float getChargeRemainingSeconds()
    {
        // Start plus rechargeSec minus now: a charge started 300 s ago gives 780; negative once
        // overdue.
        return (float)((_cachedChargeStartTime - TimeManager.GetCurrentDateTime()).TotalSeconds + rechargeSec);
    }

    public void consumeEnergy()
    {
        int currentEnergy = PlayerData.energy;

        PlayerData.energy--;

        _cachedEnergy = currentEnergy - 1;

        // At full energy no charge was running, so the timer starts now; below 5 the running timer
        // is kept.
        if (currentEnergy == 5)
        {
            PlayerData.energyChargeStartTime = TimeManager.GetCurrentDateTime().ToString();
            _cachedChargeStartTime = TimeManager.GetCurrentDateTime();

        }
    }
}
