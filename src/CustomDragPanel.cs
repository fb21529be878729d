/*
 * Keeps track of which page of a horizontally scrolling panel is showing and moves the panel
 * between pages. Update derives the page index from how far the panel has moved left. NextPage and
 * PreviousPage step the index and spring the panel so that the chosen page sits at the origin.
 */
using UnityEngine;

public class CustomDragPanel : MonoBehaviour
{

	int pageIndex;
	public GameObject[] pages;
	private float distanceBetweenPages;
	// Use this for initialization
	void Start () {
		pageIndex = 0;
		// Needs at least two pages, and takes the gap between the first two as the width of every
		// page step.
		distanceBetweenPages = Vector3.Distance(pages[0].transform.position,pages[1].transform.position);
	}
	
	// Update is called once per frame
	void Update () {
		// Page boundaries sit halfway between pages: with a spacing of 100 at page 0, dragging the
		// panel to x = -51 moves to page 1. The index moves at most one step per frame.
		if(-transform.position.x > ((pageIndex*distanceBetweenPages) + distanceBetweenPages/2) && pageIndex < pages.Length - 1)
		{
			pageIndex++;
		}
		if(- transform.position.x < ((pageIndex*distanceBetweenPages) - distanceBetweenPages/2) && pageIndex > 0)
		{
			pageIndex--;
		}
	}
	
	public void NextPage(){
		if(pageIndex < pages.Length - 1){
			pageIndex++;
			Vector3 pageOffset = 
				new Vector3(pages[pageIndex].transform.localPosition.x, 0, pages[pageIndex].transform.localPosition.z);
			SpringPanel.Begin(gameObject, new Vector3(0, gameObject.transform.localPosition.y, 0) - pageOffset, 8.0f);
		}
	}
	
	public void PreviousPage(){
		if(pageIndex > 0){
			pageIndex--;
			Vector3 pageOffset = 
				new Vector3(pages[pageIndex].transform.localPosition.x, 0, pages[pageIndex].transform.localPosition.z);
			SpringPanel.Begin(gameObject, new Vector3(0, gameObject.transform.localPosition.y, 0) - pageOffset, 8.0f);
		}
	}
}
