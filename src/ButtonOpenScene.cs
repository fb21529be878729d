/*
 * On click, loads the scene named in sceneName.
 */
using UnityEngine;

public class ButtonOpenScene : MonoBehaviour 
{
	public string sceneName;

	void OnClick()
	{
		Application.LoadLevel(sceneName);
	}
}
