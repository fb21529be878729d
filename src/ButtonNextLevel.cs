/*
 * On click, loads the level at the current index while that index is at most 20, and otherwise
 * returns to the menu.
 */
using UnityEngine;

public class ButtonNextLevel : MonoBehaviour {
	
	void OnClick()
	{
		if(Singleton<GameManager>.Instance.currentLevelIndex <= 20)
		{
			Singleton<GameManager>.Instance.LoadLevel(Singleton<GameManager>.Instance.currentLevelIndex);
		}else{
			Singleton<GameManager>.Instance.BackToMenu();
		}
	}
}
