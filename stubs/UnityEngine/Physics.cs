// Stand-in of the Unity engine: plain physics over axis-aligned bounds (colliders, character controller, raycasts, triggers, rigidbodies).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>
		/// Unity's base Collider has no center or size, since those belong to BoxCollider. Here
		/// every collider, the CharacterController included, is such a box.
		/// </summary>
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
		public bool enabled = true;

		// An axis-aligned box: rotation moves the centre but does not turn the box.
		public Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, scale));
			}
		}
	}

	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class ControllerColliderHit
	{
		Collider myCollider;
		Vector3 myMoveDirection;

		internal ControllerColliderHit(Collider collider, Vector3 moveDirection)
		{
			myCollider = collider;
			myMoveDirection = moveDirection;
		}

		public Collider collider { get { return myCollider; } }
		public Vector3 moveDirection { get { return myMoveDirection; } }
	}

	public class CharacterController : Collider
	{
		bool myGrounded;

		public bool isGrounded { get { return myGrounded; } }

		// Moves axis by axis, y first; a step into a solid collider it did not already overlap is undone.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in Physics.LiveColliders())
				if (!c.isTrigger && !IsOwn(c))
					solids.Add(c);
			List<Collider> hits = new List<Collider>();
			Vector3[] axes = { Vector3.up, Vector3.right, Vector3.forward };
			float[] steps = { motion.y, motion.x, motion.z };
			for (int i = 0; i < 3; i++) {
				if (steps[i] == 0f)
					continue;
				Bounds before = bounds;
				Vector3 step = axes[i] * steps[i];
				transform.position += step;
				Bounds after = bounds;
				Collider hit = null;
				foreach (Collider c in solids) {
					Bounds other = c.bounds;
					if (Physics.Overlap(after, other) && !Physics.Overlap(before, other)) {
						hit = c;
						break;
					}
				}
				if (hit == null)
					continue;
				// A blocked axis step is undone whole, so the controller stops short of the
				// surface, where Unity's controller moves up to contact.
				transform.position -= step;
				if (i == 0)
					flags |= steps[i] < 0f ? CollisionFlags.Below : CollisionFlags.Above;
				else
					flags |= CollisionFlags.Sides;
				hits.Add(hit);
			}
			myGrounded = (flags & CollisionFlags.Below) != 0;
			Vector3 direction = motion.normalized;
			foreach (Collider hit in hits)
				if (gameObject.IsLive)
					gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(hit, direction), SendMessageOptions.DontRequireReceiver);
			return flags;
		}

		// On its own object or one parented under it.
		bool IsOwn(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if ((object)t == (object)transform)
					return true;
			return false;
		}
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		// A force applied over one fixed step of 0.02 s, as Unity's ForceMode.Force; the centre is
		// lowered by upwardsModifier, which lifts the push, and a radius of 0 means no fall-off.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - explosionPosition;
			float falloff = 1f;
			if (explosionRadius > 0f) {
				if (away.magnitude > explosionRadius)
					return;
				falloff = 1f - away.magnitude / explosionRadius;
			}
			Vector3 direction = (away + Vector3.up * upwardsModifier).normalized;
			if (direction == Vector3.zero)
				direction = Vector3.up;
			velocity += direction * (explosionForce * falloff / mass * 0.02f);
		}

		public void AddTorque(Vector3 torque)
		{
			// Divides by mass, where Unity divides torque by the inertia tensor.
			angularVelocity += torque * (0.02f / mass);
		}

		/// <summary>
		/// Applies no drag, not even Unity's default angular drag of 0.05, and no collision
		/// response, so a body passes through solid colliders.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 0f)
				transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
		}
	}

	public static class Physics
	{
		// Every layer but 2, "Ignore Raycast".
		public const int DefaultRaycastLayers = ~4;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<Pair> myTouching = new HashSet<Pair>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, distance, layerMask).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			Vector3 line = end - start;
			return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
		}

		// Colliders whose bounds come within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			// The layer mask defaults to DefaultRaycastLayers, so colliders on the Ignore Raycast
			// layer are left out unless asked for. Unity's default for OverlapSphere is all
			// layers.
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders()) {
				if (!InMask(c, layerMask))
					continue;
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y),
					Mathf.Clamp(position.z, lo.z, hi.z));
				if ((closest - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		// Hits nearest first. As in Unity, a collider the ray starts inside is not hit.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction == Vector3.zero)
				return hits;
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in LiveColliders()) {
				if (!InMask(c, layerMask))
					continue;
				Bounds b = c.bounds;
				float d;
				if (Inside(origin, b) || !b.IntersectRay(ray, out d) || d > distance)
					continue;
				RaycastHit hit = new RaycastHit();
				hit.distance = d;
				hit.point = ray.GetPoint(d);
				hit.collider = c;
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool InMask(Collider c, int layerMask)
		{
			return (layerMask & (1 << c.gameObject.layer)) != 0;
		}

		static bool Inside(Vector3 p, Bounds b)
		{
			Vector3 lo = b.min, hi = b.max;
			return p.x > lo.x && p.x < hi.x && p.y > lo.y && p.y < hi.y && p.z > lo.z && p.z < hi.z;
		}

		// Overlap with some depth: boxes that only touch do not overlap.
		internal static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 aLo = a.min, aHi = a.max, bLo = b.min, bHi = b.max;
			return aLo.x < bHi.x && aHi.x > bLo.x && aLo.y < bHi.y && aHi.y > bLo.y && aLo.z < bHi.z && aHi.z > bLo.z;
		}

		// Enabled colliders of live objects.
		internal static List<Collider> LiveColliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if (c.enabled)
					all.Add(c);
			return all;
		}

		// Before Update: the object under the mouse gets OnMouseDown in the frame the left button goes down.
		internal static void Clicks()
		{
			if (!Input.GetMouseButtonDown(0))
				return;
			Camera camera = Camera.main;
			if (camera == null)
				return;
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Raycast(ray.origin, ray.direction, out hit) && hit.collider.gameObject.IsLive)
				hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}

		// After the coroutines: rigidbodies move, then trigger messages for pairs that met or parted.
		internal static void Step()
		{
			// Uses the frame's Time.deltaTime, where Unity moves bodies in fixed time steps.
			float dt = Time.deltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
				body.Step(dt);

			List<Collider> colliders = LiveColliders();
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Unlike Unity, a pair raises trigger messages even with no Rigidbody on
					// either object. Only Enter and Exit are sent, never OnTriggerStay.
					if ((a.isTrigger || b.isTrigger) && (object)a.gameObject != (object)b.gameObject && Overlap(a.bounds, b.bounds))
						now.Add(new Pair(a, b));
				}
			foreach (Pair pair in new List<Pair>(myTouching))
				if (!now.Contains(pair)) {
					myTouching.Remove(pair);
					Send(pair.a, "OnTriggerExit", pair.b);
					Send(pair.b, "OnTriggerExit", pair.a);
				}
			foreach (Pair pair in now)
				if (myTouching.Add(pair)) {
					Send(pair.a, "OnTriggerEnter", pair.b);
					Send(pair.b, "OnTriggerEnter", pair.a);
				}
		}

		static void Send(Collider to, string message, Collider other)
		{
			GameObject go = to.gameObject;
			if (!to.myDestroyed && go.IsLive)
				go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset()
		{
			myTouching.Clear();
			gravity = new Vector3(0f, -9.81f, 0f);
		}

		// Two colliders in either order, compared by reference.
		struct Pair : System.IEquatable<Pair>
		{
			public readonly Collider a;
			public readonly Collider b;

			public Pair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(Pair other)
			{
				return ((object)a == (object)other.a && (object)b == (object)other.b) || ((object)a == (object)other.b && (object)b == (object)other.a);
			}

			public override bool Equals(object other)
			{
				return other is Pair && Equals((Pair)other);
			}

			public override int GetHashCode()
			{
				return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
			}
		}
	}
}
