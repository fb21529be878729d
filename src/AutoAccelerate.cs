/*
 * Each click toggles a mode that sets the GameManager accelerating flag true on every frame.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Auto Accelerate")]
public class AutoAccelerate : MonoBehaviour {
	private bool isActive = false;
	
	void OnClick()
	{
		isActive = !isActive;
	}
	
	void Update () {
		if(isActive)
		{
			Singleton<GameManager>.Instance.accelerating = true;
		}
	}	
}
