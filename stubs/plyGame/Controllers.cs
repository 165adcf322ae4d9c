// Stand-in for plyGame (plyRPG) characters and player: CharacterControllerBase, PlayerBaseController, NPCController,
// PlayerTopDownNavController, the cameras, Player, plyInput, BasicMecanimControl, WaypointPath, DistanceBasedActivation.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace plyGame
{
	// Moves its object: through an enabled NavMeshAgent on it when there is one, else straight at the speed asked.
	public class NavigationControl : MonoBehaviour
	{
		Vector3 target, face;
		float speed, turn;
		bool moving;

		NavMeshAgent agent { get { NavMeshAgent a = GetComponent<NavMeshAgent>(); return a && a.isOnNavMesh ? a : null; } }
		public float activeSpeed { get { NavMeshAgent a = agent; return a ? (a.remainingDistance > a.stoppingDistance ? a.speed : 0f) : moving ? speed : 0f; } }

		public void MoveTo(Vector3 position, float moveSpeed, float turnSpeed)
		{
			speed = moveSpeed;
			turn = turnSpeed;
			NavMeshAgent a = agent;
			moving = a == null;
			target = position;
			if (a == null) return;
			a.speed = moveSpeed;
			a.angularSpeed = turnSpeed;
			a.SetDestination(position);
		}

		public void FaceDirection(Vector3 direction, float turnSpeed) { face = direction; turn = turnSpeed; }

		public void Stop()
		{
			moving = false;
			if (agent) agent.SetDestination(transform.position);
		}

		void Update()
		{
			if (moving)
			{
				transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
				moving = transform.position != target;
			}
			if (face.sqrMagnitude > 0f) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(face), turn * Time.deltaTime);
		}
	}

	// A targetable character. Selection and interaction send OnTargetSelected/OnTargetCleared/OnInteractStarted/OnInteractStopped (Targetable) to this object.
	public class CharacterControllerBase : Targetable
	{
		public float moveSpeed = 3f, runSpeed = 6f, turnSpeed = 360f;
		public bool hint_DoNotMove, controlEnabled = true, isGrounded = true;
		public Targetable selectedTarget;
		Targetable interactTarget;

		public Transform _tr { get { return transform; } }
		public Actor actor { get { return GetComponent<Actor>(); } }
		public NavigationControl navi { get { NavigationControl n = GetComponent<NavigationControl>(); return n ? n : gameObject.AddComponent<NavigationControl>(); } }
		public float activeMoveSpeed { get { return navi.activeSpeed; } }

		public void SetMoveSpeed(float speed) { moveSpeed = speed; }
		public void EnableControl(bool on) { controlEnabled = on; }
		public bool Grounded() { return isGrounded; }
		public virtual void RequestMoveTo(Vector3 position, bool run) { navi.MoveTo(position, run ? runSpeed : moveSpeed, turnSpeed); }
		public void RequestFaceDirection(Vector3 direction, float delay) { navi.FaceDirection(direction, turnSpeed); }

		void Send(string message, Targetable t) { SendMessage(message, t, SendMessageOptions.DontRequireReceiver); }

		public void SelectTarget(GameObject go)
		{
			Targetable t = go ? go.GetComponent<Targetable>() : null;
			if (t == null || t == selectedTarget) return;
			ClearTarget();
			selectedTarget = t;
			Send("OnTargetSelected", t);
		}

		public void ClearTarget()
		{
			Targetable t = selectedTarget;
			selectedTarget = null;
			if (t) Send("OnTargetCleared", t);
		}

		public void SetTargetInteract(GameObject go)
		{
			Targetable t = go ? go.GetComponent<Targetable>() : null;
			if (t == null) return;
			StopInteract();
			interactTarget = t;
			Send("OnInteractStarted", t);
		}

		public void StopInteract()
		{
			Targetable t = interactTarget;
			interactTarget = null;
			if (t) Send("OnInteractStopped", t);
		}
	}

	public class PlayerBaseController : CharacterControllerBase
	{
		public int actionSlotCount = 6;
		public bool canButtonSelActor, canButtonSelect, canButtonSelItem, canButtonSelObject;
		public bool canMouseSelActor, canMouseSelect, canMouseSelItem, canMouseSelObject;
		public bool itemSelectInteract, persistActionSlotBinds, persistenceOn = true;
		public event System.Func<object, object[], object> onJump;
		ActionSlots slots;

		public ActionSlots actionSlots { get { return slots ?? (slots = new ActionSlots { owner = this }); } }
		public void DisablePersistence() { persistenceOn = false; }
	}

	public class PlayerTopDownNavController : PlayerBaseController
	{
		public bool holdMoveAllowed, allowButtonMove, lockOnTarget;
		public GameObject clickMarkerFab;
		public void SetSpeed(float speed) { moveSpeed = speed; }
	}

	public class NPCController : CharacterControllerBase
	{
		public enum IdleMode { DO_NOTHING, Wander }
		public enum WanderArea { Circle, Rectangle }
		public IdleMode idleMode;
		public WanderArea wanderArea;
		public bool canDetectNPCs, canDetectPlayer;
		public int spawnGroupIdx;
		public Vector3 spawnLocation;
		public float wanderRadius = 10f, wanderDelayMin = 0.5f, wanderDelayMax = 2f, minFollowDistance = 5f, maxFollowDistance = 10f;
		public Vector2 wanderWH = Vector2.one;
		public WaypointPath path;
		public Transform followObject;

		public float TurnSpeed() { return turnSpeed; }
		public void Stop() { navi.Stop(); }
		// The NPC's data: its Actor.
		public object DataObject() { return actor; }
	}

	public class WaypointPath : MonoBehaviour { }
	public class DistanceBasedActivation : MonoBehaviour { }
	public class TopDownCamera : MonoBehaviour { }
	public class ThirdPersonCamera : MonoBehaviour { }

	public class BasicMecanimControl : MonoBehaviour
	{
		public Animator animator;
	}

	// The player character and the camera looking at it.
	public static class Player
	{
		public static PlayerBaseController Instance;
		public static bool IsReady;
		public static Camera Camera;
		static Player() { Engine.Resetting += () => IsReady = false; }
	}

	// Named inputs, read from UnityEngine.Input under the same name.
	public static class plyInput
	{
		static List<string> names = new List<string>();
		static int handledFrame = -1;
		static plyInput() { Engine.Resetting += () => { names.Clear(); handledFrame = -1; }; }

		// Set when the UI took the mouse; holds for the rest of that frame.
		public static bool MouseInputHandled { get { return handledFrame == Time.frameCount; } set { handledFrame = value ? Time.frameCount : -1; } }

		public static int GetInputIdx(string name)
		{
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}

		public static bool IsActive(int idx) { return idx >= 0 && idx < names.Count; }
		public static bool GetButton(int idx) { return IsActive(idx) && Input.GetButton(names[idx]); }
		public static float GetAxis(int idx) { return IsActive(idx) ? Input.GetAxis(names[idx]) : 0f; }
	}
}
