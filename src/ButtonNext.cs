/*
 * On click, spawns the configured next window and destroys the current one.
 */
using UnityEngine;

public class ButtonNext : MonoBehaviour 
{
	public GameObject parentWindow;
	public GameObject nextWindow;
	
	void OnClick()
	{
		Instantiate(nextWindow);
		Destroy(parentWindow);
	}
}
