/*
 * On click, asks the game manager singleton to return to the main menu.
 */
using UnityEngine;

public class ButtonBackToMainMenu : MonoBehaviour {

	void OnClick()
	{
		Singleton<GameManager>.Instance.BackToMainMenu();
	}
}
