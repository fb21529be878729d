/*
 * On start, builds a separate material for this surface. It reads the parent's MarkerScript
 * settings and clones the opaque or alpha material from Resources, depending on materialType. It
 * then sets the alpha to the configured opacity and assigns the material to the renderer.
 */
using UnityEngine;


public class SurfaceScript : MonoBehaviour {
	
	
	void Start () {
				
		Material mySurfaceMaterial;
		if(transform.parent.GetComponent<MarkerScript>().objectScript.materialType == 0)
		{
			mySurfaceMaterial = Instantiate(Resources.Load("surfaceMaterial", typeof(Material))) as Material;
		}
		else
		{
			mySurfaceMaterial = Instantiate(Resources.Load("surfaceAlphaMaterial", typeof(Material))) as Material;
		}
		
		Color tempColor = mySurfaceMaterial.color;
		tempColor.a = transform.parent.GetComponent<MarkerScript>().objectScript.surfaceOpacity;
		mySurfaceMaterial.color = tempColor;
		
		gameObject.renderer.sharedMaterial = mySurfaceMaterial;
		
	}
	
}
