/*
 * On click, freezes time, pushes the pause game state and spawns the pause window.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour 
{
	public GameObject pauseWindow;

	void OnClick()
	{
		Time.timeScale = 0;
		Singleton<GameManager>.Instance.stateManager.PushState( Singleton<GameManager>.Instance.gameStates.pause );
		Instantiate(pauseWindow);	

	}
}
