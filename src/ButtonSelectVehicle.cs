/*
 * On click, stores vehicleIndex as the GameManager's current vehicle index.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Button Select Vehicle")]
public class ButtonSelectVehicle : MonoBehaviour {
	
	public int vehicleIndex;

	void OnClick(){
		Singleton<GameManager>.Instance.currentVehicleIndex = vehicleIndex;
	}	
}
