/*
 * Level countdown: Start loads the level's limit from Constants.LEVEL_TIMES into GameManager, and
 * during the action phase Update subtracts frame time, pushes the defeat state when it reaches
 * zero and shows the remainder as TIME mm:ss.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Timer")]
public class Timer : MonoBehaviour {
	
	private UILabel myLabel;
	
	void Start () {
		myLabel = GetComponent<UILabel>();
		Singleton<GameManager>.Instance.SetCurrentTime(Constants.LEVEL_TIMES[Singleton<GameManager>.Instance.currentLevelIndex-1]);
	}
	
	void Update () {
		
		if( Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase )
		{
			Singleton<GameManager>.Instance.SetCurrentTime(Singleton<GameManager>.Instance.GetCurrentTime() - Time.deltaTime);
			
			if( Singleton<GameManager>.Instance.GetCurrentTime() <= 0 )
			{
				Singleton<GameManager>.Instance.SetCurrentTime(0);
				Singleton<GameManager>.Instance.stateManager.PushState( Singleton<GameManager>.Instance.gameStates.defeat );
			}
			
			// Example: 125.7 seconds gives minutes 2 and seconds floor(5.7) = 5, shown as TIME
			// 02:05.
			string mins = Mathf.Floor(Singleton<GameManager>.Instance.GetCurrentTime()/60).ToString("00");
			string seconds = Mathf.Floor(Singleton<GameManager>.Instance.GetCurrentTime()%60).ToString("00");
			myLabel.text = "TIME " + mins + ":" + seconds;		
		}
		
	}
}
