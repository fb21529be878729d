using UnityEngine;

[AddComponentMenu("AFS/UI/Radar")]
public class Radar : MonoBehaviour {
	
	private const float RADIUS = 60;
	private const float REFERENCE_DISTANCE = 2500.0f;
	
	private GameObject vehicle;
	private GameObject goal;
	
	public float startRotY = 120.0f;

	// Use this for initialization
	void Start () {
		vehicle = GameObject.FindGameObjectWithTag("VEHICLE");
		goal = GameObject.FindGameObjectWithTag("GOAL");
	}
	
	void FixedUpdate () {
		
		Vector3 diff = goal.transform.position - vehicle.transform.position;
		diff = new Vector3(diff.x, 0, diff.z);
		// Only the horizontal offset is used, scaled so that REFERENCE_DISTANCE of world distance
		// reaches the rim at RADIUS.
		diff = diff * (RADIUS / REFERENCE_DISTANCE);
		
		// The radar frame turns with the vehicle's heading.
		transform.parent.eulerAngles =	new Vector3(0, 0, vehicle.transform.eulerAngles.y );
		
		
		
		if( Vector3.Distance( Vector3.zero, diff ) > RADIUS )
		{
			// The ray direction is normalised, so GetPoint pins distant goals to the rim while
			// keeping their bearing.
			Ray r = new Ray(Vector3.zero, diff);
			diff = r.GetPoint(RADIUS);			
		}
		
		
		// World x and z map to the radar's local x and y.
		transform.localPosition = new Vector3(diff.x, diff.z, 0);		
	}
}
