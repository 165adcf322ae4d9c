// Stand-in for the MELNEDOR third-person controller pack: PlayerThirdPersonController, a plyGame player controller that runs.
using UnityEngine;
using plyGame;

namespace MELNEDOR
{
	public class PlayerThirdPersonController : PlayerBaseController
	{
		public float lastYPos;
		public event System.Func<object, object[], object> onRun;

		// A move asked as a run raises onRun.
		public override void RequestMoveTo(Vector3 position, bool run)
		{
			base.RequestMoveTo(position, run);
			if (run && onRun != null) onRun(this, null);
		}

		public bool IsRunning() { return runSpeed > 0f && activeMoveSpeed >= runSpeed; }
	}
}
