/*
 * Turns Screen's static show, hide and hide-all notifications into blox events while the component
 * is enabled. Show events get the screen's id, GameObject and persistence flag, followed by any
 * extra parameters. Hide events get only the id, and hide-all events get no arguments.
 */
using UnityEngine;
using System.Collections.Generic;
using plyGame;
using plyBloxKit;

namespace FenleVik
{
	[AddComponentMenu("")]
	public class ScreenEventHandler : plyEventHandler
	{
		private CharacterControllerBase controller;

		private List<plyEvent> showEvents = new List<plyEvent>();
		private List<plyEvent> hideEvents = new List<plyEvent>();
		private List<plyEvent> hideAllEvents = new List<plyEvent>();

		/// <summary>
		/// CheckEvents disables the component when no screen event is registered, and that keeps
		/// these listeners from being added.
		/// </summary>
		void OnEnable()
		{
			Screen.onScreenShow.AddListener (OnScreenShow);
			Screen.onScreenHide.AddListener (OnScreenHide);
			Screen.onHideAll.AddListener (OnHideAll);
		}

		void OnDisable()
		{
			Screen.onScreenShow.RemoveListener (OnScreenShow);
			Screen.onScreenHide.RemoveListener (OnScreenHide);
			Screen.onHideAll.RemoveListener (OnHideAll);
		}

		void OnScreenShow(Screen screen, object[] parameters)
		{
			// Layout: three fixed arguments, then one per parameter, named starting from param1.
			// Example: two parameters give five arguments, and the last two are named "param1" and
			// "param2".
			plyEventArg[] args;

			if(parameters != null)
			{
				args = new plyEventArg[parameters.Length + 3];
				args[0] = new plyEventArg("screenName", screen.id);
				args[1] = new plyEventArg("screenObject", screen.gameObject);
				args[2] = new plyEventArg("isPersistent", screen.isPersistent);

				for(int i = 0, imax = parameters.Length; i < imax; i++)
				{
					// The i + 3 offset skips the three fixed slots, and i + 1 makes the names
					// start at one.
					args[i + 3] = new plyEventArg("param" + (i + 1), parameters[i]);
				}
			}
			else
			{
				// A null parameter array gives only the three fixed arguments.
				args = new plyEventArg[3];
				args[0] = new plyEventArg("screenName", screen.id);
				args[1] = new plyEventArg("screenObject", screen.gameObject);
				args[2] = new plyEventArg("isPersistent", screen.isPersistent);
			}
			
			RunEvents (showEvents, args);
		}

		void OnScreenHide(Screen screen)
		{
			RunEvents (hideEvents, 
				new plyEventArg("screenName", screen.id)
				);
		}

		void OnHideAll()
		{
			RunEvents (hideAllEvents);
		}

		public override void StateChanged()
		{
			showEvents = new List<plyEvent>();
			hideEvents = new List<plyEvent>();
			hideAllEvents = new List<plyEvent>();
		}

		public override void AddEvent(plyEvent e)
		{
			switch(e.uniqueIdent)
			{
				case "On Show Screen":
					showEvents.Add(e);
					break;
				case "On Hide Screen":
					hideEvents.Add(e);
					break;
				case "On Hide All Screens":
					hideAllEvents.Add(e);
					break;
			}
		}

		public override void CheckEvents()
		{
			this.enabled = showEvents.Count > 0 || hideEvents.Count > 0 || hideAllEvents.Count > 0;
			showEvents.TrimExcess();
			hideEvents.TrimExcess();
			hideAllEvents.TrimExcess();
		}
	}
}
