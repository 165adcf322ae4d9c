/*
 * Runs "On Character Displayed" blox events when OnShow reports a character at a list index,
 * passing the actor, its GameObject, its definitions and its plyBlox.
 */
using UnityEngine;
using System.Collections.Generic;
using plyGame;
using plyBloxKit;
using FenleVik;

namespace FenleVik
{
	[AddComponentMenu("")]
	public class CharacterListHandler : plyEventHandler
	{
		private List<plyEvent> shownEvents = new List<plyEvent>();

		/// <summary>
		/// Index from the previous OnShow call; starting at -1 makes hasChanged true on the first
		/// call for any index other than -1.
		/// </summary>
		private int lastIndex = -1;
		
		public override void StateChanged()
		{
			shownEvents = new List<plyEvent>();
		}
		
		public override void AddEvent(plyEvent e)
		{
			switch(e.uniqueIdent)
			{
				case "On Character Displayed":
					shownEvents.Add(e);
					break;
			}
		}
		
		public override void CheckEvents()
		{
			this.enabled = shownEvents.Count > 0;
			
			shownEvents.TrimExcess();
		}
		
		public void OnShow(int index, Actor actor, bool isNew)
		{
			ActorClass classData = actor.actorClass;
			RunEvents (shownEvents, 
				new plyEventArg("hasChanged", lastIndex != index),
				new plyEventArg("index", index), 
				new plyEventArg("object", actor.gameObject), 
				new plyEventArg("actorData", actor.def), 
				new plyEventArg("classData", classData.def),
				new plyEventArg("actor", actor),
				new plyEventArg("blox", actor.GetComponent<plyBlox>()));

			// Updated only after the events run, so hasChanged compares against the previous
			// index.
			lastIndex = index;
		}
	}
}
