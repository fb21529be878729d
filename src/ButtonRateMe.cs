/*
 * On click, opens the fixed store link below and destroys parentWindow.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Button Rate Me")]
public class ButtonRateMe : MonoBehaviour {
	
	public GameObject parentWindow;

	void OnClick()
	{
		string url = "market://details?id=YOUR_APP_ID";
		Application.OpenURL( url );
		
		Destroy( parentWindow );
		
	}
}
