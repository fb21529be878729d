/*
 * At start, shows goalLand and hides goalRing when GoalLanding is set, and the reverse otherwise.
 */
using UnityEngine;

[AddComponentMenu("AFS/UI/Goal Label")]
public class GoalLabel : MonoBehaviour {
	
	public bool GoalLanding = false;
	public GameObject goalLand;
	public GameObject goalRing;
	
	void Start () 
	{		
		if( GoalLanding )
		{
			goalLand.SetActiveRecursively(true);
			goalRing.SetActiveRecursively(false);
		}
		else
		{
			goalLand.SetActiveRecursively(false);
			goalRing.SetActiveRecursively(true);
		}
	}
}
