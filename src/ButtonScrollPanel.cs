/*
 * On click, moves draggablePanel one page forward when direction is positive, otherwise one page
 * back, including when direction is zero.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
[AddComponentMenu("AFS/UI/Button Scroll Panel")]
public class ButtonScrollPanel : MonoBehaviour {
	public CustomDragPanel draggablePanel;
	public int direction;
	
	void OnClick()
	{	
		if( direction > 0 ){
			draggablePanel.NextPage();
		}
		else{
			draggablePanel.PreviousPage();
		}
	}
}
