using UnityEngine;

public class Rotor : MonoBehaviour {
	
	private GameObject parentVehicle;
	private float speedFactor = -0.25f;

	// Use this for initialization
	void Start () {
	
		// Uses the first object tagged VEHICLE, which must have a rigidbody. The spin scales with
		// that vehicle's speed and stops when it is still.
		parentVehicle = GameObject.FindGameObjectWithTag("VEHICLE"); 
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(Vector3.forward, Time.deltaTime*parentVehicle.rigidbody.velocity.magnitude*speedFactor);
	}
}
