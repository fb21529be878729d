/*
 * Victory window that scores the finished level, saves the score and advances the game to the next
 * level. It shows a banner ad while open and offers the rate-me pop-up once. It compares the time
 * used and the checkpoints against the level's gold and silver thresholds and hides the medals not
 * earned.
 */
using UnityEngine;

public class WindowVictory : Window {
	
	public GameObject medal01;
	public GameObject medal02;
	public GameObject medal03;
	
	// Use this for initialization
	void Start () {
		
		AdMobAndroid.createBanner ("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		
		if(!PlayerInfo.rateMeShown && Singleton<GameManager>.Instance.currentLevelIndex == 3)
		{
			Instantiate(Singleton<GameManager>.Instance.prefabs.popUpRateMe);
			PlayerInfo.rateMeShown = true;
			PlayerInfo.SaveValues();
		}
		
		GameObject vehicle = GameObject.FindGameObjectWithTag("VEHICLE");
		Vehicle v = vehicle.GetComponent<Vehicle>();
		
		// The threshold tables start at 0, so level 1 reads entry 0.
		int levelIndex = Singleton<GameManager>.Instance.currentLevelIndex - 1;
		
		// The timer counts down, so time used is the level's limit minus the time left: a 60 limit
		// with 18 left gives 42.
		float timeUsed = (Constants.LEVEL_TIMES[levelIndex] - Singleton<GameManager>.Instance.GetCurrentTime());
		
		int checkPointCount = v.GetCheckPointCount();
	
		
		if(timeUsed < Constants.LEVEL_GOLD_TIMES[levelIndex] && checkPointCount >= Constants.LEVEL_CHECKPOINTS_GOLD[levelIndex])
		{
			// A saved score is only raised; a worse run never lowers it.
			if(PlayerInfo.levelScore[levelIndex] < 3)
			{
				PlayerInfo.levelScore[levelIndex] = 3;
			}
		}
		else if(timeUsed < Constants.LEVEL_SILVER_TIMES[levelIndex] && checkPointCount >= Constants.LEVEL_CHECKPOINTS_SILVER[levelIndex])
		{
			medal03.SetActiveRecursively(false);
			if(PlayerInfo.levelScore[levelIndex] < 2)
			{
				PlayerInfo.levelScore[levelIndex] = 2;
			
			}
		}
		else
		{
			medal02.SetActiveRecursively(false);
			medal03.SetActiveRecursively(false);
			if(PlayerInfo.levelScore[levelIndex] < 1)
			{
				PlayerInfo.levelScore[levelIndex] = 1;
				
			}
		}
		
		
		PlayerInfo.SaveValues();
		
		// Runs after the score is saved, moving to the next level and unlocking it if needed.
		Singleton<GameManager>.Instance.IncrementLevel();
	}
	
	private void OnDestroy()
	{
		AdMobAndroid.destroyBanner ();
	}
}
