/*
 * Survives scene loads and, when S is pressed, saves a screenshot at four times screen resolution
 * into a Screenshot folder, named by local time.
 */
using UnityEngine;
using System;

public class ScreenshotTaker : MonoBehaviour {

	public bool isGUIOn;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.S) )
		{
			takeScreenshot();
		}
	}

	void takeScreenshot()
	{
	  System.DateTime datetime = System.DateTime.Now;
	  // Fourteen digits, year then month, day, hour, minute and second, so the file names sort in
	  // time order.
	  string s = datetime.Year.ToString("D4") 
	  			+ datetime.Month.ToString("D2")
	  			+ datetime.Day.ToString("D2")
	  			+ datetime.Hour.ToString("D2")
	  			+ datetime.Minute.ToString("D2")
	  			+ datetime.Second.ToString("D2");

	  Debug.Log(s);
	  Application.CaptureScreenshot("Screenshot/Screenshot_"+ s + ".png", 4);
	}
}
