/*
 * Drag handle that turns finger movement into plane pitch and banking. OnDrag moves the target as
 * its UIDragObject base does, measures how far it actually moved on world x and y, and keeps
 * running totals acumX and acumY inside ±0.125, undoing the part of a move along an axis that
 * would leave that range. FixedUpdate feeds the totals, scaled to -1..1, to the PlaneMovement
 * found at start, and while not pressed eases the handle, the totals and this object's z rotation
 * back toward rest.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Custom Drag Steering Wheel")]
public class CustomUIDragSteeringWheel : UIDragObject
{
	private const float minY = -0.125f;
	private const float maxY = 0.125f;
	
	private const float minX = -0.125f;
	private const float maxX = 0.125f;
	
	/// <summary>
	/// Running sums of the target's accepted world movement; these, not the handle's position, are
	/// the control values sent to PlaneMovement.
	/// </summary>
	private float acumY = 0;
	private float acumX = 0;
	
	private PlaneMovement planeMovement;
	
	private float currentPosX;
	private float currentPosY;
	
	private float lastPosX;
	private float lastPosY;
	
	private Vector3 localStartPos;

	void Start()
	{
		planeMovement = FindObjectOfType(typeof(PlaneMovement)) as PlaneMovement;
		
		localStartPos = this.transform.localPosition;
		
		lastPosX = target.transform.position.x;
		lastPosY = target.transform.position.y;
	}
	
	void OnDrag (Vector2 delta)
	{
		if (mPressed && (mTouchID == UICamera.currentTouchID) && enabled && NGUITools.GetActive(gameObject) && target != null)
		{
			// Prevent the drag operation from cancelling out the 'no click' setting
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
	
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist = 0f;
	
			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				Vector3 offset = currentPos - mLastPos;
				mLastPos = currentPos;
	
				if (!mStarted)
				{
					mStarted = true;
					offset = Vector3.zero;
				}
	
				if (offset.x != 0f || offset.y != 0f)
				{
					offset = target.InverseTransformDirection(offset);
					offset.Scale(scale);
					offset = target.TransformDirection(offset);
				}
								
				// Reading the position before and after Move gives the movement actually applied,
				// which is what the totals are checked against.
				lastPosY = target.transform.position.y;
				lastPosX = target.transform.position.x;
				
				Move (offset); // Adjust the position of the object					
				
				currentPosY = target.transform.position.y;
				currentPosX = target.transform.position.x;
				
				float y = (currentPosY) - (lastPosY);
				float x = (currentPosX) - (lastPosX);
				
				Vector3 withoutY = new Vector3(offset.x, 0, 0);
				Vector3 withoutX = new Vector3(0, offset.y, 0);	
				
				// Example: acumY 0.1 and a step y of 0.05 give 0.15, above maxY, so the vertical
				// part of offset is moved back and acumY stays 0.1.
				if( (y + acumY) > maxY || (y + acumY) < minY )
				{
					// Move back to prev position so that its ok
					Move( -withoutX );
				}
				else
				{						
					acumY += y;		
				}
				
				if( (x + acumX) > maxX || (x + acumX) < minX )
				{
					// Move back to prev position so that its ok
					Move( -withoutY );// Adjust the position of the object						
				}
				else
				{						
					acumX += x;		
				}							
			}
		}
	}
	
	void FixedUpdate()
	{
		// Dividing by 0.125 maps the allowed range to ±1; banking is negated, so a positive acumX
		// sends a negative value.
		planeMovement.SetPitchTorque(acumY/maxY);
		planeMovement.SetBankingRotation(-acumX/maxX);
		
		if( !mPressed )
		{
			// Lerp with a Time.deltaTime factor closes a fraction of the gap each step, so the
			// handle and totals approach rest without landing on it exactly.
			target.transform.localPosition = Vector3.Lerp( target.transform.localPosition, localStartPos, Time.deltaTime * 2);
			acumY = Mathf.Lerp(acumY, 0, Time.deltaTime*1);
            acumX = Mathf.Lerp(acumX, 0, Time.deltaTime*1);
			
			// Euler z is reported in 0..360, so angles past 180 are eased toward 360 rather than
			// 0, taking the short way back to upright.
			if( transform.eulerAngles.z < 180)
				transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, Vector3.zero, Time.deltaTime); 		
			else
				transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 360), Time.deltaTime);
		}
		else
		{		
			if(acumX < 0)
			{
				if(  transform.rotation.z < 30 )
				{					
					// Tilt follows the total: acumX -0.0625 is half of -maxX, giving a z angle of
					// 15.
					float lerpAngle = Mathf.Lerp(0, 30, acumX/-maxX);
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, lerpAngle );
				}
			}
			
			if(acumX > 0 )
			{				
				if( transform.rotation.z > -30 )
				{					
					float lerpAngle = Mathf.Lerp(0, -30, acumX/maxX);
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, lerpAngle );
				}
			}
		}
	}
}
