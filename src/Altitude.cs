/*
 * Each frame, writes the VEHICLE-tagged object's height into this UILabel with an m suffix; F0
 * rounds, so 152.6 shows 153m.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Altitude")]
public class Altitude : MonoBehaviour {

	private GameObject vehicleGameObject;
	private UILabel myLabel;
	
	void Start () {		
		vehicleGameObject = GameObject.FindGameObjectWithTag("VEHICLE");
		myLabel = gameObject.GetComponent<UILabel>();
	}
	
	void Update () {
		
		myLabel.text = vehicleGameObject.transform.position.y.ToString("F0") + "m";
	}
}
