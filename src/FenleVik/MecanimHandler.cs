/*
 * Forwards animation events from the Animator's GameObject to blox "On Animation Event" events.
 * The event string is passed as "event", and in the two-argument form a GameObject is also passed
 * as "object". Start finds or adds a MecanimEventListener next to the Animator and points it at
 * this handler.
 */
using UnityEngine;
using System.Collections.Generic;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
	[AddComponentMenu("")]
	public class MecanimHandler : plyEventHandler
	{
		private MecanimEventListener listener;
		const string EVENT = "On Animation Event";
		const string EV = "event";
		const string OBJ = "object";
		
		private List<plyEvent> events = new List<plyEvent>();

		void Start()
		{
			if(listener == null)
			{
				// An existing listener is reused when it has no handler or already serves this one;
				// otherwise a further listener is added for this handler.
				listener = base.GetComponentInChildren<Animator>().gameObject.GetComponent<MecanimEventListener> ();
				if(listener != null && listener.handler == null)
					listener.handler = this;
				else if(listener != null && listener.handler != this)
					listener = null;
			}

			if(listener == null)
			{
				// Added on the Animator's object because Unity delivers animation events to
				// components there.
				listener = base.GetComponentInChildren<Animator>().gameObject.AddComponent<MecanimEventListener> ();
				listener.handler = this;
			}
		}

		public void AnimationEvent(string parameter)
		{
			RunEvents (events, 
				new plyEventArg(EV, parameter));
		}

		public void AnimationEvent(string parameter, GameObject gameObject)
		{
			RunEvents (events, 
				new plyEventArg(EV, parameter),
					new plyEventArg(OBJ, gameObject));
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
	
	/// <summary>
	/// Receives animation events by function name; AnimationEvent and NewEvent behave the same, so
	/// clips that call either name reach the handler.
	/// </summary>
	public class MecanimEventListener : MonoBehaviour
	{
		/// <summary>
		/// Set by MecanimHandler.Start.
		/// </summary>
		public MecanimHandler handler;
		
		public void AnimationEvent(string parameter)
		{
			handler.AnimationEvent(parameter);
		}

		public void NewEvent(string parameter)
		{
			handler.AnimationEvent(parameter);
		}

		public void AnimationEvent(string parameter, GameObject gameObject)
		{
			handler.AnimationEvent(parameter, gameObject);
		}

		public void NewEvent(string parameter, GameObject gameObject)
		{
			handler.AnimationEvent(parameter, gameObject);
		}
	}
}
