/*
 * Keeps a visible wheel model matched to its WheelCollider each frame. It places the model at the
 * ground contact or at full suspension drop, then rotates it with the collider plus an accumulated
 * spin. It spawns the slip prefab when sideways slip exceeds 1.5. It raises OnLoseGround when the
 * wheel is off the ground and nothing lies within one unit below.
 */
using UnityEngine;

public delegate void WheelEventDelegate();

public class WheelAlignScript : MonoBehaviour
{
	public WheelCollider CorrespondingCollider;
	public GameObject SlipPrefab;
	
	public float RotationValue;
	
	public WheelEventDelegate OnLoseGround;
	 
	// Update is called once per frame
	void Update ()
	{
		RaycastHit hit = new RaycastHit();
		
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// The ray reaches full suspension travel plus the radius; a hit means the wheel rests on
		// the ground, so its centre sits one radius above the hit point.
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit, 
			CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius ) ) 
		{
			transform.position = hit.point 
			+ (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		} 
		else 
		{
			transform.position = ColliderCenterPoint 
			- (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}
		
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler( RotationValue, 0.0f, 0.0f );
		// rpm × 360/60 gives degrees per second, and 0.25 slows the visible spin: 60 rpm turns the
		// model 90 degrees per second.
		RotationValue += CorrespondingCollider.rpm * 0.25f * (360 / 60.0f) * Time.deltaTime;
		
		WheelHit CorrespondingGroundHit = new WheelHit();
		
		if ( CorrespondingCollider.GetGroundHit( out CorrespondingGroundHit ) )
		{
			if ( Mathf.Abs ( CorrespondingGroundHit.sidewaysSlip ) > (1.5f /* Arbitrary but works like a charm */))
			{
				if ( SlipPrefab )
					Instantiate( SlipPrefab, CorrespondingGroundHit.point, Quaternion.identity );
			}
		}
		else
		{
			RaycastHit underWheelHit = new RaycastHit();
			Physics.Raycast( this.transform.position, new Vector3( 0 , -1 , 0 ), out underWheelHit );
			
			// A missed ray leaves collider null, so both no ground at all and ground more than 1
			// unit below count as losing ground.
			if ( underWheelHit.collider == null || underWheelHit.distance > 1.0f )
			{
				if ( OnLoseGround != null )
					OnLoseGround();
			}
		}
	}
}
