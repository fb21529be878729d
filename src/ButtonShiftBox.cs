/*
 * Toggles GameManager.currentGear between 0 and 1 on click, showing the forward sprite for gear 0
 * and the reverse sprite for gear 1, and matches the sprites to the stored gear at start. After
 * every click, including one where the gear is neither 0 nor 1 and nothing changes, OnGearShift is
 * invoked if assigned.
 */
using UnityEngine;

public delegate void ButtonShiftEventDelegate();

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("AFS/UI/Button Shift Box")]
public class ButtonShiftBox : MonoBehaviour {
	
	public UISprite forward;
	public UISprite reverse;
	
	public ButtonShiftEventDelegate OnGearShift = null;
	
	void Start()
	{
		if( Singleton<GameManager>.Instance.currentGear == 1 )
		{
			forward.gameObject.SetActiveRecursively(false);
			reverse.gameObject.SetActiveRecursively(true);
		}
		else if( Singleton<GameManager>.Instance.currentGear == 0 )
		{
			forward.gameObject.SetActiveRecursively(true);
			reverse.gameObject.SetActiveRecursively(false);
		}		
	}
	
	void OnClick()
	{	
		if( Singleton<GameManager>.Instance.currentGear == 0 )
		{
			Singleton<GameManager>.Instance.currentGear = 1;
			forward.gameObject.SetActiveRecursively(false);
			reverse.gameObject.SetActiveRecursively(true);
		}
		else if( Singleton<GameManager>.Instance.currentGear == 1 )
		{
			Singleton<GameManager>.Instance.currentGear = 0;
			forward.gameObject.SetActiveRecursively(true);
			reverse.gameObject.SetActiveRecursively(false);
		}
		
		if (OnGearShift != null) OnGearShift();
	}
}
