/*
 * On click, stops the take-off engine loop, flags the next ad to be skipped, restores the time
 * scale that pausing sets to 0, and returns to the menu.
 */
using UnityEngine;

public class ButtonBackToMenu : MonoBehaviour {
	
	void OnClick()
	{
		SoundManager.Instance.StopLoopedSound("sfx_takeOffLoop");
		Singleton<GameManager>.Instance.skipNextAd = true;
		Time.timeScale = 1;
		Singleton<GameManager>.Instance.BackToMenu();
	}
}
