/*
 * On click, destroys the window object this button belongs to.
 */
using UnityEngine;

public class ButtonCloseWindow : MonoBehaviour 
{
	public GameObject parentWindow;

	void OnClick()
	{
		Destroy(parentWindow);
	}
}
