// Stand-in for Unity's physics, not rebuilt: a Rigidbody integrates its forces each fixed step,
// rays test world-aligned BoxColliders, and the host sends the collision and trigger messages.
using System;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePosition = 14,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float mass = 1.0f;
		public RigidbodyConstraints constraints;
		private Vector3 force;
		private Vector3 torque;

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		/// <summary>Also turns the body: a plain torque about its position, the mass standing for its inertia.</summary>
		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			force += f;
			torque += Vector3.Cross(position - transform.position, f);
		}

		/// <summary>
		/// Applies no gravity, unlike a Unity Rigidbody, whose useGravity is on by default.
		/// </summary>
		private void PhysicsStep()
		{
			float dt = Time.fixedDeltaTime;
			velocity = (velocity + force / mass * dt) * Mathf.Clamp01(1 - drag * dt);
			angularVelocity += torque / mass * dt;
			force = torque = Vector3.zero;
			if((constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition)
			{
				velocity = Vector3.zero;
			}
			if((constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation)
			{
				angularVelocity = Vector3.zero;
			}
			transform.position += velocity * dt;
			transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float rpm;

		/// <summary>Casts down from the centre by suspension plus radius, past the colliders of its own root.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			bool grounded = Physics.Cast(transform.TransformPoint(center), -transform.up, suspensionDistance + radius, -1, transform.root, out RaycastHit ray);
			Rigidbody body = transform.root.gameObject.rigidbody;
			hit = new WheelHit { point = ray.point, collider = ray.collider, sidewaysSlip = body == null ? 0 : Vector3.Dot(body.velocity, transform.rotation * Vector3.right) };
			return grounded;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Collider collider;
		public float sidewaysSlip;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts = new ContactPoint[0];
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
		public Collider otherCollider;
		public Vector3 point;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask)
		{
			return mask.value;
		}

		public static implicit operator LayerMask(int value)
		{
			return new LayerMask { value = value };
		}

		/// <summary>Unity's built-in layers, and the project's Terrain as layer 8.</summary>
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain" }, layerName);
		}
	}

	public static class Physics
	{
		/// <summary>
		/// The default mask -1 also hits the Ignore Raycast layer, which Unity's default raycast
		/// layers leave out.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			return Cast(origin, direction, distance, layerMask, null, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(ray.origin, ray.direction, distance, layerMask, null, out hitInfo);
		}

		/// <summary>The nearest active BoxCollider on the mask's layers within the distance; one the ray starts inside is not hit.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, float distance, int layerMask, Transform ignoredRoot, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			direction = direction.normalized;
			foreach(BoxCollider box in Engine.Live().Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0 && go.transform.root != ignoredRoot).SelectMany(go => go.components.OfType<BoxCollider>()))
			{
				// Boxes are axis-aligned: the collider's rotation is ignored, unlike Unity's
				// oriented BoxCollider.
				Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
				Vector3 min = box.transform.position + box.center - half;
				Vector3 max = box.transform.position + box.center + half;
				float near = float.NegativeInfinity;
				float far = distance;
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				for(int i = 0; i < 3 && near <= far; i++)
				{
					if(Math.Abs(d[i]) < 1E-08f)
					{
						far = o[i] < lo[i] || o[i] > hi[i] ? -1 : far;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i];
					float t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if(near <= far && near >= 0 && near < hitInfo.distance)
				{
					hitInfo = new RaycastHit { point = origin + direction * near, distance = near, collider = box };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
