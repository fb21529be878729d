/*
 * Acts as a trigger. When an object tagged VEHICLE enters, it raises that vehicle's checkpoint
 * count, plays a sound and destroys itself, so each checkpoint counts once.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

    void OnTriggerEnter( Collider other )
    {
		if(other.gameObject.tag == "VEHICLE")
		{
        	other.gameObject.GetComponent<Vehicle>().PassCheckPoint();
			SoundManager.Instance.PlaySound("sfx_checkpoint");
        	Destroy (gameObject);
		}
    }
}
