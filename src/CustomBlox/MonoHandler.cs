/*
 * Runs the blox "On Level Was Loaded" events each time a scene loads, passing the scene's build
 * index as "level". It listens to SceneManager.sceneLoaded only while enabled, and CheckEvents
 * disables it when no such event exists, which also removes the listener.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using plyGame;
using plyBloxKit;

namespace CustomBlox
{
	[AddComponentMenu("")]
	public class MonoHandler : plyEventHandler
	{
		/// <summary>
		/// Keeps the sceneLoaded handler from being added twice, or removed when it was never
		/// added.
		/// </summary>
		private bool subscribed;
		
		private List<plyEvent> onLoadLevelEvents = new List<plyEvent> ();
		
		public override void StateChanged()
		{
			onLoadLevelEvents = new List<plyEvent> ();
		}
		
		void OnEnable()
		{
			if(!subscribed)
			{
				subscribed = true;
				SceneManager.sceneLoaded += OnSceneLoaded;
			}
		}
		
		void OnDisable()
		{
			if(subscribed)
			{
				subscribed = false;
				SceneManager.sceneLoaded -= OnSceneLoaded;
			}
		}
		
		public override void AddEvent (plyEvent e)
		{
			switch(e.uniqueIdent)
			{
				case "On Level Was Loaded":
					onLoadLevelEvents.Add(e);
					break;
			}
		}
		
		public override void CheckEvents ()
		{
			this.enabled = onLoadLevelEvents.Count > 0;
			
			onLoadLevelEvents.TrimExcess();
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			if(onLoadLevelEvents.Count > 0)
			{
				RunEvents(onLoadLevelEvents, 
					new plyEventArg("level", scene.buildIndex)
				);
			}
		}
	}
}
