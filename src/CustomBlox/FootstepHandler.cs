/*
 * Relays animation footstep events to blox "On Character Footstep" events, but only while the
 * character controller reports it is grounded. Start looks for the controller on this object, then
 * its children, then its parent. It then attaches a FootstepListener to the Animator's GameObject,
 * and that listener's Footstep method forwards to this handler.
 */
using UnityEngine;
using System.Collections.Generic;
using plyGame;
using plyBloxKit;

namespace CustomBlox
{
	[AddComponentMenu("")]
	public class FootstepHandler : plyEventHandler
	{
		private CharacterControllerBase controller;
		private const string POS = "pos";
		private const string EVENT = "On Character Footstep";
		private List<plyEvent> events = new List<plyEvent>();

		void Start()
		{
			controller = base.GetComponent<CharacterControllerBase>();

			if(controller == null)
			{
				controller = base.GetComponentInChildren<CharacterControllerBase>();
			}

			if(controller == null)
			{
				controller = base.GetComponentInParent<CharacterControllerBase>();
			}

			// The listener goes on the Animator's object because Unity sends animation events to
			// components on that GameObject.
			base.GetComponentInChildren<Animator>().gameObject.AddComponent<FootstepListener>().handler = this;
		}

		public void Footstep()
		{
			if(events.Count == 0)
			{
				return;
			}
			
			if(controller.Grounded())
			{
				// The position comes from the controller's transform and is passed to the events
				// as "pos".
				RunEvents (events, 
					new plyEventArg(POS, controller._tr.position));
			}
		}

		public override void StateChanged()
		{
			events = new List<plyEvent> ();
		}

		public override void AddEvent (plyEvent e)
		{
			switch(e.uniqueIdent)
			{
				case EVENT:
					events.Add(e);
					break;
			}
		}

		public override void CheckEvents ()
		{
			this.enabled = events.Count > 0;
			
			events.TrimExcess();
		}
	}

	public class FootstepListener : MonoBehaviour
	{
		public FootstepHandler handler;
		
		public void Footstep()
		{
			handler.Footstep();
		}
	}
}
