/*
 * On click, moves scrollingCamera one page forward when direction is positive, otherwise one page
 * back, including when direction is zero.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("AFS/UI/Button Scroll Camera")]
public class ButtonScrollCamera : MonoBehaviour {
	public CustomDragCamera scrollingCamera;
	public int direction;
	
	void OnClick()
	{	
		if( direction > 0 ){
			scrollingCamera.NextPage();
		}
		else{
			scrollingCamera.PreviousPage();
		}
	}
}
