/*
 * Flies a rigidbody plane from keyboard keys and from public setter methods. Each physics step it
 * damps the throttle toward its target and pushes forward, sets drag from horizontal speed, adds
 * speed-based lift, and blends banking, pitch and yaw toward their targets; banking also adds yaw.
 * A coroutine raycasts downward every 0.1 seconds to update distanceFromGround. That distance
 * scales the banking and pitch setters and raises or lowers the landing gear against a height for
 * each level. The earthbound flag is set at start and by obstacle contact, and it selects slower
 * throttle response, weaker lift and no minimum air throttle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PlaneMovement : MonoBehaviour 
{
	/// <summary>
	/// When true, the plane starts airborne at half of maxThrottleSpeed and the engine loop begins
	/// two seconds later; when false, it starts earthbound and at rest.
	/// </summary>
	public bool startFlying;
	public float throttleForce = 1;
	public float liftForce = 1;
	public float bankingForce = 1;
	public float pitchForce = 1;
	public float yawForce = 1;
	public LayerMask colisionLayerMask;
	
	/// <summary>
	/// Height at which the gear is raised for each level, read at currentLevelIndex - 1.
	/// </summary>
	private float[] planeHeightByLevel = {4,4,4,4,4,4,4,4,4,4,4,4,4,4,4,6,6,6,6,6};

	public AudioClip planeSound;
	public AudioClip crashSound;

    private float throttleSpeed;
    private float planeSpeed;
    private float clampedPlaneSpeed;
    private float dampedthrottleSpeed;
    private float bankingRotation;
    private float dampedRotation;
    private float pitchTorque;
    private float yawTorque;
    private float yawFromRotationTorque;
    private float dampedYaw;

    private float dampedPitch;

    private const float maxThrottleSpeed = 75000f;
	private const float minAirThrottleSpeed = 5000f;
    private const float maxBankingAngle = 40f;
    private const float maxPitchAngle = 20f;
    private const float maxYawAngle = 0;
    private const float maxPlaneSpeed = 20f;
    private const float maxPlaneSpeedForRotation = 100f;
    private const float minDrag = 0f;
    private const float maxDrag = 5f;
    private const float maxVelocity = 200f;


    private Rigidbody myRigidBody;
    private float distanceFromGround;
	
	public bool earthbound;
	private bool wheelsUp;
	private bool playingEngineSound;
	
	public Animation raisedWheelsAnim;

	void Start () {
        
        myRigidBody = rigidbody;
	    StartCoroutine(CheckLandingGearRoutine());
		
        if(startFlying )
		{
			throttleSpeed = 37500;
	        dampedthrottleSpeed = throttleSpeed;
	        dampedthrottleSpeed = Mathf.Clamp(dampedthrottleSpeed, 0, maxThrottleSpeed);
	        myRigidBody.AddForce(transform.forward * dampedthrottleSpeed);
	        //set air resistance, based on speed
	        var velocity2D = new Vector3(myRigidBody.velocity.x, 0, myRigidBody.velocity.z);
	        myRigidBody.drag = Mathf.Lerp(minDrag, maxDrag, velocity2D.magnitude / maxVelocity);
	        //add lift force, to counter gravity, based on speed 
	        myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude, 0, (maxPlaneSpeed* 2.5f)));
			earthbound = false;
			
			StartCoroutine(WaitAndPlaySounds());
		}
		else
		{
			earthbound = true;
			throttleSpeed = 0;
			myRigidBody.velocity = Vector3.zero;
		
		}
        
    }

	IEnumerator WaitAndPlaySounds()
	{
		yield return new WaitForSeconds(2);
		
		playingEngineSound = true;
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
	}

    void FixedUpdate () 
	{

        planeSpeed = myRigidBody.velocity.magnitude;
        clampedPlaneSpeed = Mathf.Clamp(planeSpeed, 0, maxPlaneSpeed);

        

        if(Input.GetKey(KeyCode.UpArrow)){
            // A held key moves the throttle target by 5 × throttleForce per step; the target
            // itself is not clamped, only the damped value is.
            throttleSpeed += (throttleForce * 5f);
        }
        if(Input.GetKey(KeyCode.DownArrow)){
            throttleSpeed -= (throttleForce * 5f);
        }
        if(earthbound )
        {
        // In FixedUpdate, deltaTime is the fixed step. With a step of 0.02, the damped throttle
        // closes 0.2% of the gap per step on the ground and 0.5% in the air.
        dampedthrottleSpeed = Mathf.Lerp(dampedthrottleSpeed, throttleSpeed, Time.deltaTime * 0.1f);
        }
        else
        {
            dampedthrottleSpeed = Mathf.Lerp(dampedthrottleSpeed, throttleSpeed, Time.deltaTime * 0.25f);
        }
        // The bounds are 0 to 75000 on the ground and 5000 to 75000 in the air, so an airborne
        // plane always keeps pushing forward.
        dampedthrottleSpeed = Mathf.Clamp(dampedthrottleSpeed,earthbound ? 0 : minAirThrottleSpeed , maxThrottleSpeed);
        myRigidBody.AddForce(transform.forward * dampedthrottleSpeed);
		
		if(!startFlying && throttleSpeed != 0 && !playingEngineSound)
		{
			
			SoundManager.Instance.PlaySound("sfx_takeOffStart", gameObject);
			StartCoroutine(StartTakeOffLoop());
			playingEngineSound = true;
		}
		
        //set air resistance, based on speed
        var velocity2D = new Vector3(myRigidBody.velocity.x, 0, myRigidBody.velocity.z);
        // Horizontal speed 100 gives drag 2.5; a speed of 200 or more gives the maximum, 5.
        myRigidBody.drag = Mathf.Lerp(minDrag, maxDrag, velocity2D.magnitude / maxVelocity);

        //add lift force, to counter gravity, based on speed
        if(earthbound )
        {
        // Lift is forward speed × 0.1 on the ground or × 1.25 in the air, capped at 30, then
        // multiplied by liftForce: a forward speed of 40 gives 4 on the ground and 30 in the air.
        myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude * 0.1f, 0, (maxPlaneSpeed + 10f)));
        }
        else
        {
        myRigidBody.AddForce(transform.up * liftForce * Mathf.Clamp(Vector3.Project(myRigidBody.velocity, transform.forward).magnitude * 1.25f, 0, (maxPlaneSpeed + 10f) ));
        }
		
        //calculate proper banking
        var modZRot = transform.rotation.eulerAngles.z > 180f ? transform.rotation.eulerAngles.z - 360f : transform.rotation.eulerAngles.z;
        // modZRot is the roll from before this step, mapped into -180..180; the damped bank value
        // then replaces the roll angle outright.
        dampedRotation = Mathf.Lerp(dampedRotation, bankingRotation, Time.deltaTime * 2f);
        transform.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, dampedRotation); // maintain Pitch and Yaw for smooth banking.

        // A roll whose sign matches the banking target produces yaw of the opposite sign that
        // grows with the roll squared: roll 20, speed 20 and yawForce 1 give -20. Otherwise the
        // yaw decays.
        if(bankingRotation >= 0){
            if(modZRot > 0){
                yawFromRotationTorque = (-yawForce * clampedPlaneSpeed * modZRot * modZRot * 0.0025f);
            }else{
                yawFromRotationTorque = Mathf.Lerp(yawFromRotationTorque, 0f, Time.deltaTime * 5f);
            }
        }else if(bankingRotation < 0){
            if(modZRot < 0){
                yawFromRotationTorque = yawForce * clampedPlaneSpeed * -modZRot * -modZRot * 0.0025f;
            }else{
                yawFromRotationTorque = Mathf.Lerp(yawFromRotationTorque, 0f, Time.deltaTime * 5f);
            }
        }

        //calculate pitch
        if (Input.GetKey(KeyCode.W)){
            // W and S override the target with speed² × 0.02 × pitchForce, which is 8 at the
            // capped speed of 20. After damping, the value becomes the X Euler angle.
            pitchTorque = pitchForce * clampedPlaneSpeed * clampedPlaneSpeed * 0.02f;
        }
        else if (Input.GetKey(KeyCode.S)){
            pitchTorque = -pitchForce * clampedPlaneSpeed * clampedPlaneSpeed * 0.02f;
        }
        dampedPitch = Mathf.Lerp(dampedPitch, pitchTorque, Time.deltaTime * 2f);
        transform.eulerAngles = new Vector3 (dampedPitch, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z); // maintain Yaw and Banking for smooth Pitch

        //add yaw
        if(Input.GetKey(KeyCode.LeftArrow)){
            yawTorque = -yawForce * clampedPlaneSpeed;
        }
        else if (Input.GetKey(KeyCode.RightArrow)){
            yawTorque = yawForce * clampedPlaneSpeed;
        }
        dampedYaw = Mathf.Lerp(dampedYaw, yawFromRotationTorque + yawTorque, Time.deltaTime * 5f);
        transform.RotateAround(Vector3.up, dampedYaw*0.0001f);
    }

    public void SetThrottleSpeed(float percentage){
        throttleSpeed = maxThrottleSpeed * percentage;
    }

    public void SetBankingRotation(float percentage){
        if(percentage != 0f){
            if(distanceFromGround < 10f){
                // Near the ground, banking scales with speed / 300: full input at speed 30 banks 4
                // degrees instead of 40.
                bankingRotation = percentage * maxBankingAngle *  (myRigidBody.velocity.magnitude/300);
            }else{
                bankingRotation = percentage * maxBankingAngle;
            }
        }else{
            yawFromRotationTorque = 0f;
            bankingRotation = 0f;
        }
    }

    public void SetPitchTorque(float percentage){
		// Below 30 units, pitch starts at a fifth of full and grows with height, faster on levels
		// under 10. At 7.5 units, full input gives 8 on those levels and about 5.9 on later ones.
		if(distanceFromGround < 30)
		{
			if(Singleton<GameManager>.Instance.currentLevelIndex <10)
			{
	        	pitchTorque = percentage * maxPitchAngle * 0.2f * (1 + distanceFromGround / 7.5f);
			}
			else
			{
	        	pitchTorque = percentage * maxPitchAngle * 0.2f * (1 + distanceFromGround / 15.5f);
			}
		}else{
            pitchTorque = percentage * maxPitchAngle;
        }
    }

    public void SetYawTorque(float torque){
        // Inputs within ±0.015 count as zero; beyond that only the sign matters, giving half the
        // yaw of the arrow keys.
        if(torque < -0.015f || torque > 0.015f)
		{
            yawTorque = yawForce * clampedPlaneSpeed * Mathf.Sign(torque) * 0.5f;
        }else{
            yawTorque = 0f;
        }
    }
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "OBSTACLE") 
		{
			earthbound = true;
			StartCoroutine(ShakeRoutine());
		}
	}
	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "OBSTACLE") 
		{
			earthbound = false;
		}
	}
	
	IEnumerator ShakeRoutine()
	{
		// The shake runs only if earthbound is still true 0.1 seconds later, so a contact that
		// ends sooner does not shake the camera.
		yield return new WaitForSeconds(0.1f);
		
		if(earthbound )
		{
			Camera.mainCamera.GetComponent<SmoothFollow>().CameraShake();
		}
		
	}
	IEnumerator CheckLandingGearRoutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			// The ray follows the plane's own down axis, so tilting changes the measured distance.
			// A miss within 10 units counts as 30, which gives full pitch and raises the gear.
			Ray downRay = new Ray(transform.position + new Vector3(0,0.1f,0), transform.up * -1);
	
			RaycastHit hitInfo;
	
			if (Physics.Raycast(downRay, out hitInfo, 10.0f, colisionLayerMask))
			{
				distanceFromGround = hitInfo.distance;
			} else {
				distanceFromGround = 30;
			}
			
			// wheelsUp makes the gear animation play once each time the level height is crossed; a
			// speed of -1 plays the same clip backward to lower the wheels.
			if(distanceFromGround > planeHeightByLevel[Singleton<GameManager>.Instance.currentLevelIndex -1])
			{
				if(!wheelsUp)
				{		
					raisedWheelsAnim["subidaDeRuedas"].speed = 1;
					raisedWheelsAnim.Play();
					
					wheelsUp = true;
				}
			}else{
				if(wheelsUp)
				{
					wheelsUp = false;
					raisedWheelsAnim["subidaDeRuedas"].speed = -1;
					raisedWheelsAnim.Play();
				}
			}
		}
	}
	
	IEnumerator StartTakeOffLoop()
	{
		yield return new WaitForSeconds(6.59f);
		SoundManager.Instance.PlayLoopedSound("sfx_takeOffLoop");
		playingEngineSound = true;
		
	}
}
