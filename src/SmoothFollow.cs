using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	/// <summary>
	/// Higher damping values make the camera catch up faster.
	/// </summary>
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	// Camera shake params.
	private float shakeInt= 0.0f;
	private float decrease= 5.0f;
	private float magnitude= .025f;
	
	public LayerMask layerToCheck;
	
	/// <summary>
	/// Runs in FixedUpdate, in step with the target that physics moves.
	/// </summary>
	void FixedUpdate () {
		
		// Early out if we don't have a target
		if (!target)
			return;
								
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		// Damp the rotation around the y-axis
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		
		// LerpAngle takes the short way across 0/360, so the camera never spins the long way
		// round.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Only the target's yaw is followed; its pitch and roll do not move the camera.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		transform.LookAt(target);
		
		// Height is added after LookAt, so the view keeps the direction aimed from behind instead
		// of tilting down to the target.
		transform.position += transform.up * (currentHeight - target.position.y);

		// Camera shake logic
        if(shakeInt < 0)
		{
            shakeInt = 0;
        }
  
        if(shakeInt!= 0)
		{
            // Each step removes decrease × deltaTime of the intensity, which is 10% per 0.02 s
            // step.
            shakeInt-= 1*decrease * shakeInt * Time.deltaTime;
        }
		
        Quaternion tempRot= transform.rotation;
        if(shakeInt > 0)
		{
            // At the start of a shake the jitter is at most 0.025 × 0.25 ≈ 0.006 on each
            // quaternion component.
            tempRot.x += Random.Range(-magnitude*shakeInt,magnitude*shakeInt);
            tempRot.y += Random.Range(-magnitude*shakeInt,magnitude*shakeInt);
            tempRot.z += Random.Range(-magnitude*shakeInt,magnitude*shakeInt);
        }
        transform.rotation = tempRot;
	}

	// Some method for calling the shake process
    public void CameraShake()
	{
        // Each call resets the intensity to 0.25 rather than adding to it.
        shakeInt = 0.25f;
    }	
	
}
