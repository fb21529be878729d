/*
 * Pressing the attached button clears the GameManager accelerating flag; releasing it changes
 * nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("AFS/UI/Brake")]
public class Brake : MonoBehaviour {
	
	void Start () {		
	}
	
	void OnPress(bool isPressed)
	{	
		if(isPressed)
		{
			Singleton<GameManager>.Instance.accelerating = false;
		}
		else
		{
		}
	}	
}
