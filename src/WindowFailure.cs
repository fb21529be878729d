using UnityEngine;

public class WindowFailure : Window {
	
	public GameObject textCrash;
	public GameObject textTimeOut;
	
	// Use this for initialization
	void Start () {
		if(Singleton<GameManager>.Instance.GetCurrentTime() > 0.0f)
		{
			textCrash.SetActiveRecursively(true);
			textTimeOut.SetActiveRecursively(false);
		}
		else
		{
			textCrash.SetActiveRecursively(false);
			textTimeOut.SetActiveRecursively(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
