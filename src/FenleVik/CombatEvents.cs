using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	/// <summary>
	/// Combat event definitions. Both return CombatHandler, which registers each one by matching
	/// its name against a case string in AddEvent.
	/// </summary>
	public class CombatEvents
	{
		[plyEvent("LorvaLin/Character", "On Combat", Description = "This event is called when the actor enters combat: its HP drops while it is out of combat.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- attacker (GameObject):</b> The object that caused the HP drop, if any.")]
		public class OnCombat : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(CombatHandler);
			}
		}

		[plyEvent("LorvaLin/Character", "On Out of Combat", Description = "This event is called when the actor leaves combat, about CombatTime seconds (the global variable; 30 when not defined) after its last hit.")]
		public class OnOutOfCombat : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(CombatHandler);
			}
		}
	}
}
