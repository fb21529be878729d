/*
 * Acts as a trigger that ends the level in victory. When an object tagged VEHICLE enters,
 * acceleration is switched off, the vehicle's rigidbody is frozen in position and rotation, and
 * the victory state is pushed.
 */
using UnityEngine;

public class GoalArea : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "VEHICLE")
		{
			Singleton<GameManager>.Instance.accelerating = false;
			other.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePosition;
			Singleton<GameManager>.Instance.stateManager.PushState( Singleton<GameManager>.Instance.gameStates.victory );
		}
	}
}
