using UnityEngine;

/// <summary>
/// The player's settings and tutorial progress. Save writes them to PlayerPrefs; Load reads them back,
/// keeping a value where nothing was saved for it. The level being played is set by its caller and not
/// saved.
/// </summary>
public static class UserPrefs
{
	public static int currentEpisode = 1;
	public static int currentLevel = 1;
	// 0 easy, 1 hard
	public static int gameMode;
	// 0 tap, 1 joystick
	public static int controlType;
	// 2 touch joystick, 1 tilt
	public static int accelerometerFactor = 2;
	public static int currentVehicle = 1;
	public static bool isTutorialShownOneTime;
	public static bool isTutorialFinished;

	public static void Save ()
	{
		PlayerPrefs.SetInt ("gameMode", gameMode);
		PlayerPrefs.SetInt ("controlType", controlType);
		PlayerPrefs.SetInt ("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.SetInt ("currentVehicle", currentVehicle);
		PlayerPrefs.SetInt ("isTutorialShownOneTime", isTutorialShownOneTime ? 1 : 0);
		PlayerPrefs.SetInt ("isTutorialFinished", isTutorialFinished ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public static void Load ()
	{
		gameMode = PlayerPrefs.GetInt ("gameMode", gameMode);
		controlType = PlayerPrefs.GetInt ("controlType", controlType);
		accelerometerFactor = PlayerPrefs.GetInt ("accelerometerFactor", accelerometerFactor);
		currentVehicle = PlayerPrefs.GetInt ("currentVehicle", currentVehicle);
		isTutorialShownOneTime = PlayerPrefs.GetInt ("isTutorialShownOneTime", isTutorialShownOneTime ? 1 : 0) == 1;
		isTutorialFinished = PlayerPrefs.GetInt ("isTutorialFinished", isTutorialFinished ? 1 : 0) == 1;
	}
}
