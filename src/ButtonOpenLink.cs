/*
 * On click, opens the URL held in the link field.
 */
using UnityEngine;

public class ButtonOpenLink : MonoBehaviour 
{
	public string link;

	void OnClick()
	{
		Application.OpenURL(link);
	}
}
