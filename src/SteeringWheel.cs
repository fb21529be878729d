/*
 * Wheel turned by drags. OnDrag rotates it about z and adds the same angle to
 * GameManager.acumWheelRotation while the total stays under 720 degrees either way; after release,
 * Update, only during the action phase, eases both the wheel and the total back to zero over about
 * half a second.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Steering Wheel")]
public class SteeringWheel : MonoBehaviour {
	
	public float speed = 0.25f;
	
	private const float TIME_TO_RESET_ANGLE = 0.5f;
	private const float TIME_TO_START_LERP = 0.1f;
	private const float TOTAL_LERP_TIME = 0.5f;
	private const float MAX_ACUM_ANGLE = 720;
	
	private bool isPressed = false;
		
	private bool lerpToZero = false;
	
	private float timeToLerp = 0.0f;
	private float lerpStartAngle;
	private float lerpStartAcum;
	
	void OnDrag (Vector2 delta)
	{		
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		
		// Left of centre vertical motion is negated and above centre horizontal motion is negated;
		// both parts then add into one angle.
		if( UICamera.lastHit.point.x < transform.position.x )
		{
			delta.y = -delta.y;
		}
		
		if( UICamera.lastHit.point.y > transform.position.y )
		{
			delta.x = -delta.x;			
		}
		
		float angle = (delta.x * speed) + (delta.y * speed);
		// Example: total 700 and angle 30 give 730, not under 720, so the whole step is dropped
		// rather than clipped.
		if( Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation+angle) < MAX_ACUM_ANGLE )
		{
			transform.localRotation = Quaternion.Euler(0, 0, angle ) * transform.localRotation;
			Singleton<GameManager>.Instance.acumWheelRotation += angle;
		}		
		
		lerpToZero = false;
		timeToLerp = 0;
		// Each drag records the start point for the release ease, so easing begins from the pose
		// after the latest drag.
		lerpStartAngle = transform.localRotation.eulerAngles.z;
		lerpStartAcum = Singleton<GameManager>.Instance.acumWheelRotation;
	}
	
	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{				
			lerpToZero = true;
		}
		
		this.isPressed = isPressed;
	}
	
	void Update()
	{
		if(Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase)
		{
			if( !isPressed)
			{
				if( lerpToZero == true )
				{				
					if( timeToLerp <= 1 )
					{
						timeToLerp += Time.deltaTime/TOTAL_LERP_TIME;
						
						float lerpAngle = transform.localRotation.eulerAngles.z;
						
						// A positive total eases the z angle toward 0, otherwise toward 360;
						// timeToLerp rises by deltaTime / 0.5, so the ease ends after about half a
						// second.
						if( lerpStartAcum > 0 )
							lerpAngle = Mathf.Lerp( lerpStartAngle, 0, timeToLerp );
						else
							lerpAngle = Mathf.Lerp( lerpStartAngle, 360, timeToLerp );
						
						transform.localRotation = Quaternion.Euler(0, 0, lerpAngle );
						
						Singleton<GameManager>.Instance.acumWheelRotation = Mathf.Lerp(lerpStartAcum, 0, timeToLerp);
					}
				}
			}
		}
	}
}
