/*
 * On click, sets time scale back to 1 and reloads the current level through GameManager.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Button Retry")]
public class ButtonRetry : MonoBehaviour {
	
	void OnClick()
	{
		Time.timeScale = 1;
		Singleton<GameManager>.Instance.LoadLevel(Singleton<GameManager>.Instance.currentLevelIndex);
	}
}
