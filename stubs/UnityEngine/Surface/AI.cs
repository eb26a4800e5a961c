// Stands in for UnityEngine.AI: NavMesh, NavMeshAgent, NavMeshObstacle, NavMeshHit, NavMeshPath.
// Headless: no navigation mesh is baked, so the whole world counts as one open walkable plane: a sampled point is
// on the mesh where it is, a path is the straight line, and each frame (after Update) an agent with a path walks it at
// its speed, facing its way, until it is within its stopping distance (velocity, remainingDistance and hasPath follow).
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
	public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshPath
	{
		Vector3[] _corners = new Vector3[0];

		public NavMeshPath() { }

		public Vector3[] corners
		{
			get => (Vector3[])_corners.Clone();
			internal set => _corners = value ?? new Vector3[0];
		}

		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

		public int GetCornersNonAlloc(Vector3[] results)
		{
			int n = Math.Min(results.Length, _corners.Length);
			Array.Copy(_corners, results, n);
			return n;
		}

		public void ClearCorners()
		{
			_corners = new Vector3[0];
			status = NavMeshPathStatus.PathInvalid;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>The open plane: the nearest point on the mesh is the point itself.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = areaMask, hit = true };
			return true;
		}

		/// <summary>The open plane: the path is the straight segment from source to target, complete.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.zero, distance = Vector3.Distance(sourcePosition, targetPosition), mask = areaMask, hit = false };
			return false;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		// The path is run-time state: a copy of the agent starts without one.
		[NonSerialized] Vector3 _destination;
		[NonSerialized] NavMeshPath _path = new NavMeshPath();
		[NonSerialized] bool _hasPath;

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool isStopped { get; set; }
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public int avoidancePriority { get; set; } = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

		/// <summary>The agent's own motion in the last step (zero while it stands).</summary>
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity => _hasPath && !isStopped && remainingDistance > stoppingDistance ? (_destination - transform.position).normalized * speed : Vector3.zero;

		public bool isOnNavMesh => enabled && gameObject != null && gameObject.activeInHierarchy;
		public bool pathPending => false;
		public bool hasPath => _hasPath;
		public NavMeshPathStatus pathStatus => _path.status;
		public Vector3 nextPosition { get => transform.position; set => transform.position = value; }
		public Vector3 steeringTarget => _hasPath ? _destination : transform.position;

		public float remainingDistance => _hasPath ? Vector3.Distance(transform.position, _destination) : 0f;

		public NavMeshPath path
		{
			get => _path;
			set => SetPath(value);
		}

		public Vector3 destination
		{
			get => _hasPath ? _destination : transform.position;
			set => SetDestination(value);
		}

		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh) return false;
			_destination = target;
			NavMesh.CalculatePath(transform.position, target, areaMask, _path);
			_hasPath = true;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, path);

		public bool SetPath(NavMeshPath path)
		{
			if (path == null || path.status == NavMeshPathStatus.PathInvalid) return false;
			Vector3[] corners = path.corners;
			_path.corners = corners;
			_path.status = path.status;
			_destination = corners.Length > 0 ? corners[corners.Length - 1] : transform.position;
			_hasPath = true;
			return true;
		}

		public void ResetPath()
		{
			_hasPath = false;
			velocity = Vector3.zero;
			_path.ClearCorners();
		}

		// The agents of live objects, as the engine registers them.
		internal static readonly List<NavMeshAgent> Agents = new List<NavMeshAgent>();

		/// <summary>
		/// One frame of walking: each enabled agent with a path and not stopped moves along its straight path at its
		/// speed, no further than its stopping distance from the end, and turns to face its way (where it turns at all);
		/// an agent that reaches the end itself is done with the path.
		/// </summary>
		internal static void Step(float dt)
		{
			Agents.RemoveAll(a => a.m_Destroyed);
			foreach (NavMeshAgent agent in Agents.ToArray())
			{
				if (!agent.isActiveAndEnabled) continue;
				if (!agent._hasPath || agent.isStopped)
				{
					agent.velocity = Vector3.zero;
					continue;
				}
				Vector3 to = agent._destination - agent.transform.position;
				float left = to.magnitude - agent.stoppingDistance;
				if (left <= 1e-4f)
				{
					agent.velocity = Vector3.zero;
					if (to.magnitude <= 1e-3f) agent.ResetPath();
					continue;
				}
				float step = Math.Min(agent.speed * dt, left);
				Vector3 way = to / to.magnitude;
				agent.velocity = dt > 0f ? way * (step / dt) : Vector3.zero;
				if (agent.updatePosition) agent.transform.position += way * step;
				Vector3 flat = new Vector3(way.x, 0f, way.z);
				if (agent.updateRotation && agent.angularSpeed > 0f && flat.sqrMagnitude > 1e-6f) agent.transform.rotation = Quaternion.LookRotation(flat);
			}
		}

		/// <summary>Moves the agent by the offset on the open plane.</summary>
		public void Move(Vector3 offset)
		{
			if (!isOnNavMesh) return;
			transform.position += offset;
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }

		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			hit = new NavMeshHit { position = transform.position, normal = Vector3.up, mask = areaMask };
			return false;
		}
	}

	public class NavMeshObstacle : Behaviour
	{
		public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 1f;
		public bool carving { get; set; }
		public Vector3 velocity { get; set; }
	}
}
