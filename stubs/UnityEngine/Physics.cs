// Stand-in for the Unity engine's physics (Collider, BoxCollider, CharacterController, Rigidbody, Physics, ControllerColliderHit): there is no physics world: colliders are their boxes, a ray hits the nearest one, a sphere overlaps those it reaches, a moving collider's box entering, staying in and leaving a trigger's box sends the trigger messages, and other casts find nothing; a CharacterController moves its transform and stops falling at its last ground height.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// A unit box at the transform, scaled by it.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, transform.lossyScale); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class ControllerColliderHit
	{
	}

	public class CharacterController : Collider
	{
		bool hasGround;
		float groundY;
		Vector3 lastPos;

		public Vector3 center;
		public float height = 2f;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;
		public bool isGrounded { get; private set; }

		// The capsule's box: radius across, height up, around center.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(2f * radius * s.x, height * s.y, 2f * radius * s.z));
			}
		}

		// Moves the transform by motion. Downward motion stops at the height where it was last grounded
		// (the start height for the first move, or after the transform was placed elsewhere); it is
		// grounded after a move whose fall was stopped or that had no vertical part.
		public void Move(Vector3 motion)
		{
			Vector3 pos = transform.position;
			if (!hasGround || pos != lastPos)
			{
				groundY = pos.y;
				hasGround = true;
			}
			Vector3 next = pos + motion;
			bool stopped = false;
			if (motion.y < 0f)
			{
				float floor = Mathf.Min(pos.y, groundY);
				if (next.y <= floor)
				{
					next.y = floor;
					stopped = true;
				}
			}
			isGrounded = stopped || motion.y == 0f;
			if (isGrounded) groundY = next.y;
			transform.position = next;
			lastPos = transform.position;
		}
	}

	public class Rigidbody : Component
	{
		bool sleeping;

		public bool isKinematic;
		public Vector3 velocity;

		public bool IsSleeping() { return sleeping; }
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		// The moving colliders (a CharacterController, or a collider on a Rigidbody's object) and the triggers their boxes overlapped at the last step.
		static readonly List<KeyValuePair<Collider, Collider>> overlaps = new List<KeyValuePair<Collider, Collider>>();

		// The frame's physics step: OnTriggerEnter, OnTriggerStay and OnTriggerExit to both objects of each pair that begins, goes on or ends.
		internal static void Step()
		{
			Collider[] all = Object.FindObjectsOfType<Collider>();
			List<KeyValuePair<Collider, Collider>> now = new List<KeyValuePair<Collider, Collider>>();
			foreach (Collider mover in all)
			{
				if (!mover.enabled || !(mover is CharacterController || mover.GetComponent<Rigidbody>() != null)) continue;
				foreach (Collider trigger in all)
				{
					if (trigger.enabled && trigger.isTrigger && trigger.gameObject != mover.gameObject && mover.bounds.Intersects(trigger.bounds)) now.Add(new KeyValuePair<Collider, Collider>(mover, trigger));
				}
			}
			foreach (KeyValuePair<Collider, Collider> p in overlaps)
			{
				if (!now.Contains(p) && p.Key && p.Value) Send(p, "OnTriggerExit");
			}
			foreach (KeyValuePair<Collider, Collider> p in now) Send(p, overlaps.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			overlaps.Clear();
			overlaps.AddRange(now);
		}

		internal static void Reset()
		{
			overlaps.Clear();
		}

		static void Send(KeyValuePair<Collider, Collider> p, string message)
		{
			p.Value.gameObject.SendMessage(message, p.Key, SendMessageOptions.DontRequireReceiver);
			p.Key.gameObject.SendMessage(message, p.Value, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
		}

		// The nearest enabled collider box on the mask's layers that the ray enters within maxDistance; a box the
		// ray starts in is not hit, as in the engine.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float enter = 0f, exit = float.MaxValue;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Mathf.Abs(dir[i]) < 1e-8f)
					{
						miss = origin[i] < b.min[i] || origin[i] > b.max[i];
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; axis = i; }
					exit = Mathf.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss || axis < 0 || enter > best) continue;
				best = enter;
				Vector3 normal = Vector3.zero;
				normal[axis] = dir[axis] > 0f ? -1f : 1f;
				hitInfo.point = origin + dir * enter;
				hitInfo.normal = normal;
				hitInfo.distance = enter;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit[0];
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return new RaycastHit[0];
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			return false;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return false;
		}

		// The enabled colliders on the mask's layers whose bounds reach into the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			System.Collections.Generic.List<Collider> found = new System.Collections.Generic.List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if ((c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
