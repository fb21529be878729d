/*
 * Switches the main camera between two views of the VEHICLE-tagged object, keyed by the
 * GameManager camera index. Index 1 clears the SmoothFollow target, snaps the camera to
 * cameraTransform2, parents it to the vehicle so it moves with it, and shows both cockpit objects;
 * index 0 re-targets SmoothFollow with per-level distance and height, unparents the camera, snaps
 * it to cameraTransform1 and hides the cockpit objects. Start applies the stored index and OnClick
 * flips it and applies the other view.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Button Switch Camera")]
public class ButtonSwitchCamera : MonoBehaviour {
	
	private Vehicle vehicle;
	
	public GameObject cockpitTop;
	public GameObject cockpitBottom;
	
	void Start () {
		
		// Start must run before any click, since OnClick dereferences this vehicle reference.
		vehicle = GameObject.FindGameObjectWithTag("VEHICLE").GetComponent<Vehicle>();		
		
		if( Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 1 )
		{
			// With no target, SmoothFollow stops driving the camera, so the fixed pose set here
			// holds.
			Camera.mainCamera.GetComponent<SmoothFollow>().target = null;
			Camera.mainCamera.transform.position = vehicle.cameraTransform2.position; 
			Camera.mainCamera.transform.rotation = vehicle.cameraTransform2.rotation;
			Camera.mainCamera.transform.parent = vehicle.transform;
			
			cockpitTop.SetActiveRecursively(true);
			cockpitBottom.SetActiveRecursively(true);
		}
		else if( Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 0 )
		{
			Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
			// The per-level tables are indexed from zero while currentLevelIndex counts from one,
			// so level 2 reads entry 1.
			Camera.mainCamera.GetComponent<SmoothFollow>().distance = Constants.CAMERA_DISTANCE_PER_LEVEL[Singleton<GameManager>.Instance.currentLevelIndex-1];
			Camera.mainCamera.GetComponent<SmoothFollow>().height = Constants.CAMERA_HEIGHT_PER_LEVEL[Singleton<GameManager>.Instance.currentLevelIndex-1];
			// Unparenting stops the camera inheriting the vehicle's motion, leaving its movement
			// to SmoothFollow.
			Camera.mainCamera.transform.parent = null;
			Camera.mainCamera.transform.position = vehicle.cameraTransform1.position; 
			Camera.mainCamera.transform.rotation = vehicle.cameraTransform1.rotation;
			
			cockpitTop.SetActiveRecursively(false);
			cockpitBottom.SetActiveRecursively(false);
		}			
	}
	
	/// <summary>
	/// An index other than 0 or 1 matches neither branch, so the click then changes nothing.
	/// </summary>
	void OnClick()
	{
		
		if( Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 0 )
		{
			Singleton<GameManager>.Instance.SetCurrentCameraIndex(1);
			Camera.mainCamera.GetComponent<SmoothFollow>().target = null;
			Camera.mainCamera.transform.position = vehicle.cameraTransform2.position; 
			Camera.mainCamera.transform.rotation = vehicle.cameraTransform2.rotation;
			Camera.mainCamera.transform.parent = vehicle.transform;
			
			cockpitTop.SetActiveRecursively(true);
			cockpitBottom.SetActiveRecursively(true);
		}
		else if( Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 1){
			Singleton<GameManager>.Instance.SetCurrentCameraIndex(0);
			Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
			Camera.mainCamera.GetComponent<SmoothFollow>().distance = Constants.CAMERA_DISTANCE_PER_LEVEL[Singleton<GameManager>.Instance.currentLevelIndex-1];
			Camera.mainCamera.GetComponent<SmoothFollow>().height = Constants.CAMERA_HEIGHT_PER_LEVEL[Singleton<GameManager>.Instance.currentLevelIndex-1];
			Camera.mainCamera.transform.parent = null;
			Camera.mainCamera.transform.position = vehicle.cameraTransform1.position; 
			Camera.mainCamera.transform.rotation = vehicle.cameraTransform1.rotation;
			
			cockpitTop.SetActiveRecursively(false);
			cockpitBottom.SetActiveRecursively(false);
		}
	}
}
