// Stand-in for the EasyRoads3D plug-in's road marker: it holds the road's surface settings.
using UnityEngine;

public class MarkerScript : MonoBehaviour
{
	public RoadSurface objectScript = new RoadSurface();
}

public class RoadSurface
{
	/// <summary>0 for the opaque surface material, anything else for the alpha one.</summary>
	public int materialType;
	public float surfaceOpacity = 1.0f;
}
