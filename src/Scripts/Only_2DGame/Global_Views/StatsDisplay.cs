/*
 * Shows the player's saved statistics each time the view is enabled. resetAllStats first removes
 * earlier TypewriterEffect components and blanks the animated labels. Then init fills in coins and
 * highest multiplier at once and starts six coroutines that reveal the other stats one by one, 0.5
 * seconds apart from 1 to 3.5 seconds. Each coroutine hides its label, sets the text, waits, then
 * shows it again with a new TypewriterEffect typing at showWordSpeed. Disabling stops any reveals
 * still waiting.
 */
using UnityEngine;
using System.Collections;

public class StatsDisplay : MonoBehaviour
{
    public UILabel availableCoins;

    public UILabel totalCoins; //collected coins
    public UILabel mostCoins;

    public UILabel highestScore;
    public UILabel longestRun;

    public UILabel totalGames;
    public UILabel totalDistance;

    public UILabel highestMultiplier;

    /// <summary>
    /// Characters per second given to every TypewriterEffect added by the reveal coroutines.
    /// </summary>
    public int showWordSpeed = 30;

    void OnEnable()
    {
        resetAllStats();
        init();
    }
    
    void OnDisable()
    {
        // Stops reveals still waiting; a label stopped mid-wait stays hidden until the next
        // enable's coroutine shows it again.
        StopAllCoroutines();
    }

    /// Utility
    void init()
    {
        availableCoins.text = PlayerData.currency.ToString("D6");
        
        highestMultiplier.text = "x" + PlayerData.highestMultiplier.ToString();
        
        // Coroutines are started by name with one float argument, the delay before that label
        // appears.
        StartCoroutine("showHighestScore", 1f);
        StartCoroutine("showLongestRun", 1.5f);
        StartCoroutine("showMostCoins", 2f);
        StartCoroutine("showTotalGames", 2.5f);
        StartCoroutine("showTotalDistance", 3f);
        StartCoroutine("showTotalCoins", 3.5f);
    }

    IEnumerator showHighestScore(float time)
    {
        // Hiding the label during the wait keeps the full text from showing before the typing
        // effect starts.
        this.highestScore.enabled = false;
        // Zero-padded to eight digits, so 12345 shows as 00012345.
        highestScore.text = PlayerData.highestScore.ToString("D8");
        yield return new WaitForSeconds(time);
        this.highestScore.enabled = true;
        // A fresh component is added on each reveal; resetAllStats removes it on the next enable
        // so effects do not pile up.
        this.highestScore.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    IEnumerator showLongestRun(float time)
    {
        this.longestRun.enabled = false;
        longestRun.text = PlayerData.longestRun.ToString() + "m";
        yield return new WaitForSeconds(time);
        this.longestRun.enabled = true;
        this.longestRun.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    IEnumerator showMostCoins(float time)
    {
        this.mostCoins.enabled = false;
        mostCoins.text = PlayerData.mostCoins.ToString();
        yield return new WaitForSeconds(time);
        this.mostCoins.enabled = true;
        this.mostCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    IEnumerator showTotalGames(float time)
    {
        this.totalGames.enabled = false;
        totalGames.text = PlayerData.totalGames.ToString();
        yield return new WaitForSeconds(time);
        this.totalGames.enabled = true;
        this.totalGames.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    IEnumerator showTotalDistance(float time)
    {
        this.totalDistance.enabled = false;
        totalDistance.text = PlayerData.totalDistance.ToString() + "m";
        yield return new WaitForSeconds(time);
        this.totalDistance.enabled = true;
        this.totalDistance.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    IEnumerator showTotalCoins(float time)
    {
        this.totalCoins.enabled = false;
        totalCoins.text = PlayerData.totalCoins.ToString();
        yield return new WaitForSeconds(time);
        this.totalCoins.enabled = true;
        this.totalCoins.gameObject.AddComponent<TypewriterEffect>().charsPerSecond = showWordSpeed;
    }

    void resetAllStats()
    {
        // Only the six animated labels are reset here; availableCoins and highestMultiplier are
        // simply overwritten by init.
        if (this.highestScore.GetComponent<TypewriterEffect>() != null)
        {
            Destroy(this.highestScore.GetComponent<TypewriterEffect>());
        }

        if (this.longestRun.GetComponent<TypewriterEffect>() != null)
        {
            Destroy(this.longestRun.GetComponent<TypewriterEffect>());
        }

        if (this.mostCoins.GetComponent<TypewriterEffect>() != null)
        {
            Destroy(this.mostCoins.GetComponent<TypewriterEffect>());
        }

        if (this.totalGames.GetComponent<TypewriterEffect>() != null)
        {
            Destroy(this.totalGames.GetComponent<TypewriterEffect>());
        }

        if (this.totalDistance.GetComponent<TypewriterEffect>() != null)
        {
            Destroy(this.totalDistance.GetComponent<TypewriterEffect>());
        }

        if (this.totalCoins.GetComponent<TypewriterEffect>() != null)
        {
            Destroy(this.totalCoins.GetComponent<TypewriterEffect>());
        }

        //变成默认值
        highestScore.text = string.Empty;
        // Blanking the texts leaves the labels empty until their coroutines set them again.
        longestRun.text = string.Empty;
        mostCoins.text = string.Empty;
        totalGames.text = string.Empty;
        totalDistance.text = string.Empty;
        totalCoins.text = string.Empty;
    }
}
