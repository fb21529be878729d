using UnityEngine;

/// <summary>
/// Has no members or behaviour of its own; the collision code shown tests the OBSTACLE tag.
/// </summary>
public class Obstacle : MonoBehaviour {

}
