/*
 * Detaches this object from its parent the first time it collides with the Terrain layer.
 */
using UnityEngine;

public class Rock : MonoBehaviour {
		
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Terrain") && transform.parent != null)
		{
			transform.parent = null;
		}
	}
	
}
