using UnityEngine;

public class RotatingTractor : MonoBehaviour {
	public float RotationSpeed = -1;
	
	// Update is called once per frame
	void Update () {
		// The angle scales with deltaTime, so the spin does not depend on frame rate.
		transform.RotateAround(Vector3.up, Time.deltaTime * RotationSpeed);
	}
}
