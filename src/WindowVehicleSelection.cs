using UnityEngine;

public class WindowVehicleSelection : Window
{
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
