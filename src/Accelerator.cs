/*
 * Holding the attached button keeps GameManager's accelerating flag on; once released, the flag is
 * cleared after more than half a second passes without a press.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("AFS/UI/Accelerator")]
public class Accelerator : MonoBehaviour {
	
	private const float ACCEL_WAIT_TIME = 0.5f;

	private float accelerationTimer;
	private bool buttonBeingPressed;

	void OnPress(bool isPressed)
	{
		buttonBeingPressed = isPressed;
	}

	void Update () {
		
		
		if( buttonBeingPressed ) //If it is being pressed
		{
			Singleton<GameManager>.Instance.accelerating = true;
			// Reset on each pressed frame, so the half-second wait counts from the release.
			accelerationTimer = 0.0f;
		}
		else
		{
			accelerationTimer += Time.deltaTime;
			
			if( accelerationTimer > ACCEL_WAIT_TIME && Singleton<GameManager>.Instance.accelerating )
			{
				Singleton<GameManager>.Instance.accelerating = false;
			}
		}
	}	
}
