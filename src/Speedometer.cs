/*
 * Each frame, shows the VEHICLE-tagged rigidbody's speed squared divided by speedFactor in this
 * UILabel with a km/h suffix.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Speedometer")]
public class Speedometer : MonoBehaviour {
	
	private GameObject vehicleGameObject;
	private UILabel myLabel;
	
	private float speedFactor = 28.5f;
	
	void Start () {		
		vehicleGameObject = GameObject.FindGameObjectWithTag("VEHICLE");
		myLabel = gameObject.GetComponent<UILabel>();
	}
	
	void Update () {
		
		// Example: speed 20 gives 400 / 28.5 ≈ 14.04, shown as 14km/h.
		myLabel.text = ((vehicleGameObject.rigidbody.velocity.magnitude*vehicleGameObject.rigidbody.velocity.magnitude)/speedFactor).ToString("F0") + "km/h";
	}
}
