// Stand-in for the Unity engine (UnityEngine): a plain physics step for rigidbodies and box
// colliders, contact messages, raycasts and an orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		Vector3 force;

		/// <summary>A force on a body of mass 1, for the next step.</summary>
		public void AddForce(Vector3 f, ForceMode mode)
		{
			force = force + f;
		}

		/// <summary>One step: gravity and the forces added since the last step, drag, then the move.</summary>
		internal void integrate(float dt)
		{
			Vector3 a = force + Physics.gravity;
			velocity = velocity + a * dt;
			velocity = velocity * Mathf.Clamp01(1 - drag * dt);
			force = Vector3.zero;
			transform.position = transform.position + velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>A box of the given size around the object's position, scaled with the object.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position + center, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
			}
		}
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		/// <summary>The colliders each body touched at the last step.</summary>
		internal static Dictionary<Rigidbody, HashSet<Collider>> contacts = new Dictionary<Rigidbody, HashSet<Collider>>();

		/// <summary>Moves each body, then tells its scripts what its collider overlaps: OnCollisionEnter
		/// at the first touch, and OnCollisionStay at it and every step after while they touch, or
		/// OnTriggerStay for a trigger.</summary>
		internal static void simulate(float dt)
		{
			List<Collider> colliders = Engine.findAll<Collider>();
			foreach (Rigidbody body in Engine.findAll<Rigidbody>())
			{
				if (body.gameObject.dying) continue;
				body.integrate(dt);
				Collider own = body.collider;
				HashSet<Collider> before;
				if (!contacts.TryGetValue(body, out before)) before = new HashSet<Collider>();
				HashSet<Collider> now = new HashSet<Collider>();
				if (own != null && own.enabled)
				{
					foreach (Collider other in colliders)
					{
						if (other.gameObject.dying || !other.enabled || other.gameObject == body.gameObject || !own.bounds.Intersects(other.bounds)) continue;
						now.Add(other);
						if (other.isTrigger || own.isTrigger)
						{
							Engine.send(body.gameObject, "OnTriggerStay", other);
						}
						else
						{
							Collision c = new Collision { collider = other };
							if (!before.Contains(other)) Engine.send(body.gameObject, "OnCollisionEnter", c);
							Engine.send(body.gameObject, "OnCollisionStay", c);
						}
						if (body.gameObject.dying) break;
					}
				}
				contacts[body] = now;
			}
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Engine.findAll<Collider>())
			{
				if (c.enabled && !c.gameObject.dying && c.bounds.IntersectRay(ray)) hits.Add(new RaycastHit { collider = c });
			}
			return hits.ToArray();
		}
	}

	/// <summary>An orthographic camera looking along its forward axis.</summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera mainCamera
		{
			get
			{
				foreach (Camera c in Engine.findAll<Camera>())
				{
					if (c.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		/// <summary>Screen pixels (y up from the bottom) and a distance along the view to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Quaternion q = transform.rotation;
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + q * new Vector3(1, 0, 0) * ((p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect)
				+ q * new Vector3(0, 1, 0) * ((p.y / Screen.height - 0.5f) * 2 * orthographicSize) + q * new Vector3(0, 0, 1) * p.z;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * new Vector3(0, 0, 1));
		}
	}
}
