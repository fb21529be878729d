/*
 * At start, shows spriteOn or spriteOff to match PlayerInfo.soundOn; each click flips that flag,
 * sets both the GameManager volume and NGUI's global sound volume to 0 or 1, swaps the sprites and
 * saves PlayerInfo.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("AFS/UI/Button Sound")]
public class ButtonSound : MonoBehaviour {
	
	public UISprite spriteOn;
	public UISprite spriteOff;
	
	void Start()
	{
		if( PlayerInfo.soundOn )
		{
			spriteOn.gameObject.SetActiveRecursively(true);
			spriteOff.gameObject.SetActiveRecursively(false);
		}
		else
		{
			spriteOn.gameObject.SetActiveRecursively(false);
			spriteOff.gameObject.SetActiveRecursively(true);
		}
	}
	
	void OnClick()
	{
		if( PlayerInfo.soundOn )
		{
			// Both volumes are set together so the GameManager value and NGUITools.soundVolume
			// never disagree after a click.
			Singleton<GameManager>.Instance.soundVolume = 0;
			NGUITools.soundVolume = 0;
			PlayerInfo.soundOn = false;
			spriteOn.gameObject.SetActiveRecursively(false);
			spriteOff.gameObject.SetActiveRecursively(true);
		}
		else
		{
			Singleton<GameManager>.Instance.soundVolume = 1.0f;
			NGUITools.soundVolume = 1.0f;
			PlayerInfo.soundOn = true;
			spriteOn.gameObject.SetActiveRecursively(true);
			spriteOff.gameObject.SetActiveRecursively(false);
		}
		
		PlayerInfo.SaveValues();
	}
}
