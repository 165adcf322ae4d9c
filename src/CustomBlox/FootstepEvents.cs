using UnityEngine;
using plyBloxKit;

namespace CustomBlox
{
	/// <summary>
	/// Footstep event definition. It returns FootstepHandler, which registers it by matching its
	/// name in AddEvent.
	/// </summary>
	public class FootstepEvents
	{
		[plyEvent("LorvaLin/Character", "On Character Footstep", Description = "This event is called on each footstep of the character (the animation event Footstep) while it is grounded.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- pos (Vector3):</b> The position of the character.")]
		public class OnCharacterFootstep : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(FootstepHandler);
			}
		}
	}
}
