using UnityEngine;

/// <summary>
/// Has no members or behaviour of its own; Vehicle and PlaneMovement test the OBSTACLE tag.
/// </summary>
public class Obstacle : MonoBehaviour {

}
