/*
 * Base UI window that moves itself under the UIROOT object on Awake, keeping its original local
 * scale.
 */
using UnityEngine;

public class Window : MonoBehaviour {

	void Awake ()
	{
		Vector3 scale = transform.localScale;
		transform.parent = GameObject.FindGameObjectWithTag("UIROOT").transform;
		transform.position = Vector3.zero;
		transform.localScale = scale;
	}
}
