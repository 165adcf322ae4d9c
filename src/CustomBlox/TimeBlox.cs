/*
 * Defines a timer event type and the handler that runs it. Events whose ident contains "[Timer]"
 * are grouped by their name with that tag removed, and OnCountDown runs the group for a given id
 * with the count passed as "countDown".
 */
using UnityEngine;
using System.Collections.Generic;
using plyBloxKit;

namespace CustomBlox
{
	public class TimeEvents
	{
		[plyEvent("LorvaLin/Misc", "[Timer]YourName", Description = "This event is called after the block (Custom>Start Timer) is called.\n\n" +		
			"\n\nThe following Temporary variable will be set:\n\n" + 
			"<b>- countDown (int):</b> The current time count.")]
		public class OnTimer : plyEvent
		{
			/// <summary>
			/// Tells the blox system to route this event to TimeHandler.
			/// </summary>
			public override System.Type HandlerType()
			{
				return typeof(TimeHandler);
			}
		}
	}

	[AddComponentMenu("")]
	public class TimeHandler : plyEventHandler
	{
		private const string COUNT_DOWN = "countDown";
		private const string TIMER = "[Timer]";

		private Dictionary<string, List<plyEvent>> events = new Dictionary<string, List<plyEvent>>();
		
		public override void StateChanged()
		{
			events.Clear ();
		}
		
		public override void AddEvent(plyEvent e)
		{
			if(e.uniqueIdent.Contains(TIMER))
			{
				// Example: an event named "[Timer]Boss" is stored under "Boss", so
				// OnCountDown("Boss", 5) runs it with countDown 5.
				string name = e.name.Replace(TIMER, string.Empty);
				
				if(!events.ContainsKey(name))
				{
					events.Add(name, new List<plyEvent>());
				}
				
				events[name].Add(e);
			}
		}
		
		public override void CheckEvents()
		{
			this.enabled = events.Count > 0;
		}
		
		public void OnCountDown(string id, int countDown)
		{
			// Ids with no registered events do nothing.
			if(events.Count == 0 || !events.ContainsKey(id))
			{
				return;
			}
			
			RunEvents (events[id], 
				new plyEventArg(COUNT_DOWN, countDown));
		}
	}
}
