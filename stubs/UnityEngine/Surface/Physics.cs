// Stands in for UnityEngine's physics: Physics, Rigidbody, Collider (+Box/Sphere/Capsule/Mesh), Collider2D, Collision.
// Plain, no solver: queries (Raycast, RaycastAll, Linecast, SphereCast, OverlapSphere, CheckSphere) test the colliders'
// bounds (boxes) with their layers and masks; each frame's physics step (after FixedUpdate) moves rigidbodies by their
// velocity (and gravity where they use it and are not kinematic), and sends OnTriggerEnter/Stay/Exit and
// OnCollisionEnter/Stay/Exit to the pairs whose bounds meet, by Unity's rule on which pairs get them. A force changes a
// body's velocity by its mode; a body stops on a solid collider with no rigidbody. A host may name the collider under
// the finger for a frame (Physics.UnderPointer): a cast along an active camera's ray through Input.mousePosition then
// hits it first, where its layer is in the mask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;

		/// <summary>Set by a host around one frame: the collider under the finger (null: none).</summary>
		public static Collider UnderPointer;

		// The colliders and bodies of live objects, as the engine registers them.
		internal static readonly List<Collider> Colliders = new List<Collider>();
		internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
		// The pairs touching after the last step: true for a trigger pair, false for a collision pair.
		static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>();

		internal static void Register(Component c)
		{
			if (c is Collider col) Colliders.Add(col);
			else if (c is Rigidbody rb) Bodies.Add(rb);
		}

		internal static void ResetWorld()
		{
			Colliders.Clear();
			Bodies.Clear();
			s_Contacts.Clear();
			s_Receivers.Clear();
		}

		static bool Live(Component c) => !c.m_Destroyed && c.gameObject != null && c.gameObject.IsLive && c.gameObject.activeInHierarchy;

		static bool Queryable(Collider c, int layerMask, QueryTriggerInteraction q)
		{
			if (!c.enabled || !Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
			if (c.isTrigger && (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))) return false;
			return true;
		}

		/// <summary>The entry distance of a ray into a box (grown by radius); a ray that starts inside it does not hit it.</summary>
		internal static bool RayBox(Vector3 origin, Vector3 direction, Bounds b, float radius, float maxDistance, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = -direction;
			Vector3 lo = b.min - Vector3.one * radius, hi = b.max + Vector3.one * radius;
			if (origin.x >= lo.x && origin.x <= hi.x && origin.y >= lo.y && origin.y <= hi.y && origin.z >= lo.z && origin.z <= hi.z) return false;
			float tmin = 0f, tmax = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1e-8f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / direction[i], t2 = (hi[i] - origin[i]) / direction[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0) return false;
			distance = tmin;
			Vector3 n = Vector3.zero;
			n[axis] = direction[axis] > 0f ? -1f : 1f;
			normal = n;
			return true;
		}

		/// <summary>Every collider the ray (or a sphere of the radius along it) enters within the distance, nearest first.
		/// A camera ray through the pointer hits UnderPointer first (a host's named touch), where its layer is in the mask.</summary>
		static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit>();
			Collider under = UnderPointer;
			bool pointer = under != null && under.enabled && Live(under) && (layerMask & (1 << under.gameObject.layer)) != 0 && IsPointerRay(ray);
			if (pointer)
				hits.Add(new RaycastHit { collider = under, point = under.bounds.center, normal = -ray.direction, distance = Vector3.Distance(ray.origin, under.bounds.center) });
			foreach (Collider c in Colliders.ToArray())
			{
				if ((pointer && c == under) || !Queryable(c, layerMask, q)) continue;
				if (!RayBox(ray.origin, ray.direction, c.bounds, radius, maxDistance, out float d, out Vector3 n)) continue;
				hits.Add(new RaycastHit { collider = c, point = ray.origin + ray.direction * d, normal = n, distance = d });
			}
			if (pointer) return hits;
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool IsPointerRay(Ray ray)
		{
			foreach (Camera cam in Camera.allCameras)
			{
				Ray pointer = cam.ScreenPointToRay(Input.mousePosition);
				if (pointer.origin == ray.origin && pointer.direction == ray.direction) return true;
			}
			return false;
		}

		static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : default;
			return hits.Count > 0;
		}

		static Ray Between(Vector3 start, Vector3 end, out float distance)
		{
			distance = Vector3.Distance(start, end);
			return new Ray(start, end - start);
		}

		public static bool Raycast(Ray ray) => Raycast(ray, out _, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) => First(Cast(ray, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction));
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

		public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => Cast(ray, 0f, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal).ToArray();

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) => SphereCast(ray, radius, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) => First(Cast(ray, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal), out hitInfo);
		public static bool Linecast(Vector3 start, Vector3 end) => Linecast(start, end, out _, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
		static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) => Raycast(Between(start, end, out float d), out hitInfo, d, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (Collider c in Colliders.ToArray())
				if (Queryable(c, layerMask, QueryTriggerInteraction.UseGlobal) && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
					found.Add(c);
			return found.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius) => OverlapSphere(position, radius).Length > 0;
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;

		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }

		/// <summary>
		/// One physics step (the engine runs it after FixedUpdate): bodies move by their velocity (gravity added where
		/// they use it and are not kinematic), then the pairs whose bounds meet get their messages by Unity's rule: a
		/// trigger pair (either collider a trigger) needs a rigidbody on one side and gets OnTriggerEnter/Stay/Exit; a
		/// collision pair (neither a trigger) needs a non-kinematic rigidbody and gets OnCollisionEnter/Stay/Exit.
		/// Colliders of one rigidbody never meet each other. Messages go to both colliders' objects and to their
		/// rigidbody's object where that is another one.
		/// </summary>
		internal static void Step(float dt)
		{
			Bodies.RemoveAll(b => b.m_Destroyed);
			Colliders.RemoveAll(c => c.m_Destroyed);
			// Parents first, each body to where its own velocity takes it: one under a moving body is not carried by it,
			// as Unity moves each body on its own (a kinematic one is carried by its transform).
			var moving = Bodies.Where(rb => Live(rb) && !rb.isKinematic).OrderBy(rb => Depth(rb.transform)).ToArray();
			var from = Array.ConvertAll(moving, rb => rb.transform.position);
			for (int i = 0; i < moving.Length; i++)
			{
				Rigidbody rb = moving[i];
				if (rb.useGravity) rb.velocity += gravity * dt;
				Vector3 to = from[i] + rb.velocity * dt;
				if (rb.transform.position != to) rb.transform.position = to;
			}
			var active = new List<Collider>();
			var bodies = new List<Rigidbody>();
			foreach (Collider c in Colliders)
			{
				if (!c.enabled || !Live(c)) continue;
				active.Add(c);
				bodies.Add(c.attachedRigidbody);
			}
			// A moving body's solid collider that meets a solid collider with no rigidbody stops there on its surface:
			// pushed back out along the shallowest axis to just touching, its velocity zeroed (no bounce, no solver).
			for (int i = 0; i < active.Count; i++)
			{
				Rigidbody rb = bodies[i];
				if (active[i].isTrigger || rb == null || rb.isKinematic) continue;
				for (int j = 0; j < active.Count; j++)
				{
					if (active[j].isTrigger || bodies[j] != null) continue;
					Bounds a = active[i].bounds, b = active[j].bounds;
					if (!a.Intersects(b)) continue;
					rb.transform.position += OutOf(a, b);
					rb.velocity = Vector3.zero;
				}
			}
			var bounds = active.ConvertAll(c => c.bounds);
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < active.Count; i++)
			{
				Collider a = active[i];
				Rigidbody ra = bodies[i];
				Bounds ba = bounds[i];
				for (int j = i + 1; j < active.Count; j++)
				{
					Rigidbody rb = bodies[j];
					if (ReferenceEquals(ra, null) && ReferenceEquals(rb, null)) continue;
					if (ReferenceEquals(ra, rb)) continue;
					if (!ba.Intersects(bounds[j])) continue;
					Collider b = active[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					now[a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a)] = trigger;
				}
			}

			s_Receivers.Clear();
			var previous = s_Contacts;
			s_Contacts = now;
			foreach (var pair in now)
			{
				bool was = previous.TryGetValue(pair.Key, out bool wasTrigger) && wasTrigger == pair.Value;
				Send(pair.Key.Item1, pair.Key.Item2, pair.Value, was ? 1 : 0);
			}
			foreach (var pair in previous)
			{
				if (now.ContainsKey(pair.Key)) continue;
				Collider a = pair.Key.Item1, b = pair.Key.Item2;
				// A collider that was switched off or went away leaves its pairs without a message.
				if (a.enabled && b.enabled && Live(a) && Live(b)) Send(a, b, pair.Value, 2);
			}
		}

		static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

		// The least push along one axis that takes box a out of box b, short by a millimetre so that they still touch.
		static Vector3 OutOf(Bounds a, Bounds b)
		{
			Vector3 push = Vector3.zero;
			float least = float.MaxValue;
			for (int k = 0; k < 3; k++)
			{
				float up = b.max[k] - a.min[k], down = a.max[k] - b.min[k];
				float d = up < down ? up : -down;
				if (Mathf.Abs(d) >= least) continue;
				least = Mathf.Abs(d);
				push = Vector3.zero;
				push[k] = d - Mathf.Sign(d) * Mathf.Min(0.001f, least);
			}
			return push;
		}

		static void Send(Collider a, Collider b, bool trigger, int phase)
		{
			Deliver(a, b, trigger, phase);
			Deliver(b, a, trigger, phase);
		}

		static readonly string[] Messages = { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit", "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit" };

		// Per step: the behaviours on each collider's object and on its rigidbody's object, with a bit per message that one
		// of them has; per type: whether it has a message.
		static readonly Dictionary<Collider, (MonoBehaviour[] List, int Mask)> s_Receivers = new Dictionary<Collider, (MonoBehaviour[], int)>();
		static readonly Dictionary<(Type, string), bool> s_Handles = new Dictionary<(Type, string), bool>();

		static (MonoBehaviour[] List, int Mask) Receivers(Collider c)
		{
			if (s_Receivers.TryGetValue(c, out var receivers)) return receivers;
			var found = new List<MonoBehaviour>(c.gameObject.GetComponents<MonoBehaviour>());
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != c.gameObject) found.AddRange(body.gameObject.GetComponents<MonoBehaviour>());
			int mask = 0;
			for (int k = 0; k < Messages.Length; k++)
				if (found.Exists(mb => Handles(mb, Messages[k]))) mask |= 1 << k;
			return s_Receivers[c] = (found.ToArray(), mask);
		}

		static bool Handles(MonoBehaviour mb, string message)
		{
			if (mb.m_Destroyed || !mb.m_Awoken) return false;
			var key = (mb.GetType(), message);
			if (!s_Handles.TryGetValue(key, out bool has)) s_Handles[key] = has = EngineLoop.HasMessage(mb, message);
			return has;
		}

		static void Deliver(Collider self, Collider other, bool trigger, int phase)
		{
			int k = (trigger ? 0 : 3) + phase;
			var receivers = Receivers(self);
			if ((receivers.Mask & (1 << k)) == 0 || !Live(self) || !Live(other)) return;
			string message = Messages[k];
			object arg = other;
			if (!trigger)
			{
				Vector3 point = other.ClosestPoint(self.bounds.center);
				Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
				arg = new Collision(other)
				{
					relativeVelocity = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero),
					contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized } },
				};
			}
			foreach (MonoBehaviour mb in receivers.List)
				if (Handles(mb, message) && mb.gameObject.IsLive && mb.gameObject.activeInHierarchy) EngineLoop.CallMessage(mb, message, arg);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position
		{
			get => transform.position;
			set => transform.position = value;
		}

		public Quaternion rotation
		{
			get => transform.rotation;
			set => transform.rotation = value;
		}

		// No solver runs: a force changes the velocity by Unity's rule for its mode (a kinematic body takes none), and the
		// physics step moves the body by it; torques are taken and have no effect.
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= Time.fixedDeltaTime;
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) force /= mass;
			velocity += force;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { }
		public void AddTorque(Vector3 torque) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f); }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }
		// Away from the explosion (its point lowered by upwardsModifier), falling off linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 away = position - (explosionPosition - Vector3.up * upwardsModifier);
			float share = explosionRadius > 0f ? 1f - away.magnitude / explosionRadius : 1f;
			if (share > 0f) AddForce(away.normalized * explosionForce * share, mode);
		}
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { }
		public void WakeUp() { }
		public bool IsSleeping() => false;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!enabled || !Physics.RayBox(ray.origin, ray.direction, bounds, 0f, maxDistance, out float d, out Vector3 n)) return false;
			hitInfo = new RaycastHit { collider = this, point = ray.origin + ray.direction * d, normal = n, distance = d };
			return true;
		}
		public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (r * 2f));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		/// <summary>The box round the capsule: its height along its axis, its diameter across, scaled.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (radius * 2f);
				size[direction] = Math.Max(height, radius * 2f);
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }

		public override Bounds bounds => sharedMesh != null
			? new Bounds(transform.TransformPoint(sharedMesh.bounds.center), Vector3.Scale(sharedMesh.bounds.size, transform.lossyScale))
			: base.bounds;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	/// <summary>A contact report: the other collider, the bodies' relative velocity and the contact point.</summary>
	public class Collision
	{
		public Collision() { }

		public Collision(Collider collider)
		{
			this.collider = collider;
		}

		public Collider collider { get; set; }
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => collider != null ? collider.transform : null;
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}
}
