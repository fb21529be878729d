/*
 * Toggles music on and off. At start it shows the on or off sprite that matches the saved
 * PlayerInfo flag. Each click flips that flag, sets the game manager's music volume to 0 or 1,
 * swaps which sprite is active and saves the values.
 */
using UnityEngine;

public class ButtonMusic : MonoBehaviour 
{
	public UISprite spriteOn;
	public UISprite spriteOff;

	void Start()
	{
		if(PlayerInfo.musicOn)
		{
			spriteOn.gameObject.SetActiveRecursively(true);
			spriteOff.gameObject.SetActiveRecursively(false);
		}else{
			spriteOn.gameObject.SetActiveRecursively(false);
			spriteOff.gameObject.SetActiveRecursively(true);
		}
	}
	void OnClick()
	{
		if(PlayerInfo.musicOn)
		{
			Singleton<GameManager>.Instance.musicVolume = 0;
			PlayerInfo.musicOn = false;
			spriteOn.gameObject.SetActiveRecursively(false);
			spriteOff.gameObject.SetActiveRecursively(true);
		}else{
			Singleton<GameManager>.Instance.musicVolume = 1;
			PlayerInfo.musicOn = true;
			spriteOn.gameObject.SetActiveRecursively(true);
			spriteOff.gameObject.SetActiveRecursively(false);
		}
		PlayerInfo.SaveValues();
	}
}
