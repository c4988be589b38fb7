using UnityEngine;
using System.Collections.Generic;

public class ScreenshotManager : Singleton<ScreenshotManager> {

	/// <summary>
	/// The name of the screen shot.
	/// </summary>
	public string screenShotName;
	
	/// <summary>
	/// The screen shot count for serial tracking.
	/// </summary>
	private int screenShotCount = 0;
	
	/// <summary>
	/// The list with the screenshot names.
	/// </summary>
	private List<string> screenShotList;
	
	/// <summary>
	/// The maximum screen shot count.
	/// </summary>
	public int maxScreenShotCount = 1;

	// Use this for initialization
	void Start () {
		screenShotList = new List<string>();
	}
	
	/// <summary>
	/// Captures the screen shot series.
	/// </summary>
	public void captureScreenShotSeries() {
		
		string currentScreenShotName = screenShotName+"_"+screenShotCount+".png";
		// Reusing a name overwrites the earlier file once the counter wraps.
		Application.CaptureScreenshot(currentScreenShotName);
		// The list keeps every name, including repeats after wrapping.
		screenShotList.Add(currentScreenShotName);
		
		screenShotCount++;
		
		// With maxScreenShotCount 3, names run _0, _1, _2, then _0 again.
		if (screenShotCount >= maxScreenShotCount) screenShotCount = 0;
	}

}
