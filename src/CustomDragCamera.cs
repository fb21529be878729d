/*
 * Tracks which of pages this object is nearest along x and can spring to a neighbouring page.
 * Update moves pageIndex by one when x passes halfway to the next or previous page, and NextPage
 * and PreviousPage step the index and start a SpringPanel toward that page's local x and z at the
 * current y.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragPanel))]
[AddComponentMenu("AFS/UI/Draggable Camera Scroll")]
public class CustomDragCamera : MonoBehaviour {
	
	private int pageIndex;	
	public GameObject[] pages;
	
	private float distanceBetweenPages;
	
	// Use this for initialization
	void Start () {
		
		pageIndex = 0;	
		
		// Page spacing is taken from the first two pages only, so pages needs at least two
		// entries.
		distanceBetweenPages = Vector3.Distance(pages[0].transform.position, pages[1].transform.position);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Example: spacing 10 and pageIndex 0, x above 5 moves to page 1; at most one step per
		// check, so a fast drag catches up over several frames.
		if( transform.position.x > ( pageIndex*distanceBetweenPages + (distanceBetweenPages/2) ) && pageIndex < pages.Length-1 )
		{
			
			pageIndex++;
			
		}
		
		if( transform.position.x < ((pageIndex*distanceBetweenPages)-(distanceBetweenPages/2)) && pageIndex > 0 )
		{
			
			pageIndex--;
		}
		
	}
	
	public void NextPage()
	{
		if(pageIndex < pages.Length-1)
		{
			pageIndex++;	
			
			Vector3 targetPos = new Vector3(pages[pageIndex].transform.localPosition.x, gameObject.transform.position.y, pages[pageIndex].transform.localPosition.z);
			
			SpringPanel.Begin( this.gameObject, targetPos, 8);
		}
	}
	
	public void PreviousPage(){
		if(pageIndex > 0)
		{
			pageIndex--;
			
			Vector3 targetPos = new Vector3(pages[pageIndex].transform.localPosition.x, gameObject.transform.position.y, pages[pageIndex].transform.localPosition.z);
			
			SpringPanel.Begin( this.gameObject, targetPos, 8);
		}
	}
}
