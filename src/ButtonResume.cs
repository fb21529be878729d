/*
 * On click, pops the current GameManager state and destroys parentWindow.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Button Resume")]
public class ButtonResume : MonoBehaviour {
	
	public GameObject parentWindow;

	void OnClick()
	{
		Singleton<GameManager>.Instance.stateManager.PopState();
		Destroy( parentWindow );
		
	}
}
