/*
 * Mirrors the static settings to and from PlayerPrefs under matching key names: a bool is stored
 * as 1 or 0 and read back as true only for 1, and the field initializers equal the defaults Init
 * uses for a missing key.
 */
using UnityEngine;

/// <summary>
/// The saved settings. Init reads them from PlayerPrefs and SaveValues writes them back.
/// </summary>
public static class PlayerInfo
{
	#region PUBLIC_VARS
	public static int currentPlay;
	public static bool soundOn = true;
	public static bool musicOn = true;
	public static int currentUnlockedLevel = 1;
	public static int[] levelScore = new int[20];
	public static bool rateMeShown;
	#endregion
	
	#region PUBLIC_METHODS
	public static void Init()
	{
		currentPlay = PlayerPrefs.GetInt("currentPlay", 0);
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
		musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
		currentUnlockedLevel = PlayerPrefs.GetInt("currentUnlockedLevel", 1);
		rateMeShown = PlayerPrefs.GetInt("rateMeShown", 0) == 1;
		// The array's length, 20, sets how many score keys are read, levelScore0 to levelScore19,
		// and the entries are overwritten in place.
		for(int i = 0; i < levelScore.Length; i++)
		{
			levelScore[i] = PlayerPrefs.GetInt("levelScore" + i, 0);
		}
	}
	
	public static void SaveValues()
	{
		PlayerPrefs.SetInt("currentPlay", currentPlay);
		PlayerPrefs.SetInt("soundOn", soundOn ? 1 : 0);
		PlayerPrefs.SetInt("musicOn", musicOn ? 1 : 0);
		PlayerPrefs.SetInt("currentUnlockedLevel", currentUnlockedLevel);
		PlayerPrefs.SetInt("rateMeShown", rateMeShown ? 1 : 0);
		for(int i = 0; i < levelScore.Length; i++)
		{
			PlayerPrefs.SetInt("levelScore" + i, levelScore[i]);
		}
		PlayerPrefs.Save();
	}
	#endregion
}
