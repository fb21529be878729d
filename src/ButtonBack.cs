/*
 * On click, spawns the configured back window and destroys the current one.
 */
using UnityEngine;

public class ButtonBack : MonoBehaviour 
{
	public GameObject parentWindow;
	public GameObject backWindow;

	void OnClick()
	{
		Instantiate(backWindow);
		Destroy(parentWindow);
	}
}
