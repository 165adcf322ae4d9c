// Stand-in for UnityEngine.AI.NavMeshAgent: no navigation mesh here, so each frame an enabled agent moves its transform straight toward its destination at its speed, turning at its angular speed.
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool autoBraking = true;
		public bool isStopped;
		public bool hasPath;
		Vector3 m_Destination;

		static NavMeshAgent() { Engine.Ticking += MoveAll; }

		public bool isOnNavMesh { get { return isActiveAndEnabled; } }
		public Vector3 destination { get { return hasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_Destination = target;
			hasPath = true;
			return true;
		}

		public bool Warp(Vector3 position)
		{
			transform.position = position;
			hasPath = false;
			return true;
		}

		void OnDisable() { hasPath = false; }

		static void MoveAll()
		{
			foreach (NavMeshAgent a in FindObjectsOfType<NavMeshAgent>()) if (a.isActiveAndEnabled) a.Step(Time.deltaTime);
		}

		void Step(float dt)
		{
			if (!hasPath || isStopped) return;
			Vector3 to = m_Destination - transform.position;
			float dist = to.magnitude;
			if (dist <= stoppingDistance || dist < 1e-4f) return;
			// The agent moves at full speed from its first frame, since acceleration and
			// autoBraking go unused here, whereas Unity's agent speeds up and slows down with
			// them.
			float step = Mathf.Min(speed * dt, dist - stoppingDistance);
			Vector3 dir = to / dist;
			transform.position += dir * step;
			Vector3 flat = new Vector3(dir.x, 0, dir.z);
			if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
		}
	}
}
