/*
 * Drag handle that sets plane throttle and yaw. OnDrag uses the same move-and-clamp scheme as the
 * steering handle, keeping acumX in ±0.025 and acumY in a range chosen at start: 0 to 0.575 when
 * the plane is not startFlying, ±0.2875 when it is. FixedUpdate maps acumY to throttle and passes
 * acumX as yaw torque; while not pressed only the sideways part springs back, so the throttle
 * setting holds between drags.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Custom Drag Throttle")]
public class CustomUIDragThrottle : UIDragObject
{
	private const float minX = -0.025f;
	private const float maxX = 0.025f;
	
	private float acumY = 0;
	private float acumX = 0;
	
	private float minY;
	private float maxY;
	
	private PlaneMovement planeMovement;	
	
	private float currentPosX;
	private float currentPosY;
	
	private float lastPosX;
	private float lastPosY;
	
	private Vector3 localStartPos;
	
	private float defaultMaxY = 0.575f;
	
	void Start()
	{
		planeMovement = FindObjectOfType(typeof(PlaneMovement)) as PlaneMovement;
		
		localStartPos = this.transform.localPosition;
		
		if(!planeMovement.startFlying)
		{
			minY = 0.0f;
			maxY = defaultMaxY;
		}
		else
		{
			// 0.575 * 0.5 = 0.2875, so the range still spans 0.575 in total, now centred on zero.
			minY = -defaultMaxY*0.5f;
			maxY = defaultMaxY*0.5f;
		}
		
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
								
				lastPosY = target.transform.position.y;
				lastPosX = target.transform.position.x;
				
				Move (offset); // Adjust the position of the object					
				
				currentPosY = target.transform.position.y;
				currentPosX = target.transform.position.x;
				
				float y = (currentPosY) - (lastPosY);
				float x = (currentPosX) - (lastPosX);
				
				Vector3 withoutY = new Vector3(offset.x, 0, 0);
				Vector3 withoutX = new Vector3(0, offset.y, 0);	
				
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
		if( !mPressed )
		{
			// Only acumX decays and only the target's local x is eased back; acumY and the
			// vertical position are kept.
			acumX = Mathf.Lerp(acumX, 0, Time.deltaTime*4);
						
			target.transform.localPosition = Vector3.Lerp( target.transform.localPosition, 
															new Vector3(localStartPos.x, target.transform.localPosition.y, 
																	target.transform.localPosition.z), 
															Time.deltaTime);
		}
		
		// Both branches map acumY onto 0..1; e.g. in flight acumY 0 gives (0 + 0.2875) / 0.575 =
		// 0.5, half throttle.
		if( !planeMovement.startFlying )
			planeMovement.SetThrottleSpeed(acumY/(maxY*1));
		else
			planeMovement.SetThrottleSpeed((acumY-minY)/(maxY*2));
		
		// Yaw receives the raw total, at most ±0.025, without scaling.
		planeMovement.SetYawTorque(acumX);
	}
}
