using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	/// <summary>
	/// Animation event definition. It returns MecanimHandler, which registers it by matching its
	/// name in AddEvent.
	/// </summary>
	public class MecanimEvents
	{
		[plyEvent("LorvaLin/Character", "On Animation Event", Description = "This event is called when an animation of the Animator calls the animation event AnimationEvent or NewEvent.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- event (String):</b> The string parameter of the animation event.\n" +
			"<b>- object (GameObject):</b> [Optional] The object parameter of the animation event.")]
		public class OnAnimationEvent : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(MecanimHandler);
			}
		}
	}
}
