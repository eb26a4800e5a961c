// Stands in for UnityEngine's physics: Physics, Rigidbody, Collider (+Box/Sphere/Capsule/Mesh), Collider2D, Collision.
// Headless: the world has no physical contacts; queries report no hits and bodies only hold their state, except that a
// host may name the collider under the finger for a frame (Physics.UnderPointer): a Raycast along an active camera's
// ray through Input.mousePosition then hits it, where its layer is in the mask.
using System;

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
		static readonly Collider[] NoColliders = new Collider[0];
		static readonly RaycastHit[] NoHits = new RaycastHit[0];

		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;

		/// <summary>Set by a host around one frame: the collider under the finger (null: none).</summary>
		public static Collider UnderPointer;

		/// <summary>Hits UnderPointer when it is enabled and active, its layer is in the mask and the ray is a camera's
		/// ray through the pointer.</summary>
		static bool HitUnderPointer(Ray ray, int layerMask, out RaycastHit hitInfo)
		{
			hitInfo = default;
			Collider c = UnderPointer;
			if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) return false;
			foreach (Camera cam in Camera.allCameras)
			{
				Ray pointer = cam.ScreenPointToRay(Input.mousePosition);
				if (pointer.origin != ray.origin || pointer.direction != ray.direction) continue;
				Vector3 point = c.bounds.center;
				hitInfo = new RaycastHit { collider = c, point = point, normal = -ray.direction, distance = Vector3.Distance(ray.origin, point) };
				return true;
			}
			return false;
		}

		public static bool Raycast(Ray ray) => HitUnderPointer(ray, DefaultRaycastLayers, out _);
		public static bool Raycast(Ray ray, float maxDistance) => HitUnderPointer(ray, DefaultRaycastLayers, out _);
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) => HitUnderPointer(ray, layerMask, out _);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => HitUnderPointer(ray, DefaultRaycastLayers, out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => HitUnderPointer(ray, DefaultRaycastLayers, out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => HitUnderPointer(ray, layerMask, out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) => HitUnderPointer(ray, layerMask, out hitInfo);
		public static bool Raycast(Vector3 origin, Vector3 direction) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }

		public static RaycastHit[] RaycastAll(Ray ray) => NoHits;
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => NoHits;
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => NoHits;

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
		public static bool Linecast(Vector3 start, Vector3 end) => false;
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = default; return false; }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;

		public static Collider[] OverlapSphere(Vector3 position, float radius) => NoColliders;
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => NoColliders;
		public static bool CheckSphere(Vector3 position, float radius) => false;
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) => false;

		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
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

		// No simulation runs, so forces are taken and have no effect.
		public void AddForce(Vector3 force) { }
		public void AddForce(Vector3 force, ForceMode mode) { }
		public void AddForce(float x, float y, float z) { }
		public void AddRelativeForce(Vector3 force) { }
		public void AddTorque(Vector3 torque) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode) { }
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

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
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
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (radius * 2f));
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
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

	/// <summary>A contact report; only built by code that raises collision messages itself.</summary>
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
