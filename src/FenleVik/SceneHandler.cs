/*
 * Relays asynchronous scene-loading progress to blox events on every enabled SceneHandler. Enabled
 * instances register in a static list, and the static Track and SetAsync methods pass each call on
 * to every instance. After SetAsync, each instance's Update polls the AsyncOperation's progress
 * every frame. Progress events run only when the value differs from the last one reported, so
 * repeated polls of an unchanged value run nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using plyGame;
using plyBloxKit;
using FenleVik;

namespace FenleVik
{
	[AddComponentMenu("")]
	public class SceneHandler : plyEventHandler
	{
		private List<plyEvent> onAsyncProgressEvents = new List<plyEvent>();
		private List<plyEvent> onAsyncStartEvents = new List<plyEvent>();
		private List<plyEvent> onAsyncEndEvents = new List<plyEvent>();

		private AsyncOperation async;
		private float lastProgress;

		public override void StateChanged()
		{
			onAsyncProgressEvents = new List<plyEvent>();
			onAsyncStartEvents = new List<plyEvent>();
			onAsyncEndEvents = new List<plyEvent>();
		}

		/// <summary>
		/// Holds only enabled handlers: OnEnable adds and OnDisable removes, and the Contains
		/// checks keep each handler in the list at most once.
		/// </summary>
		static List<SceneHandler> handlers = new List<SceneHandler>();
		
		private void OnEnable()
		{
			if(!handlers.Contains(this))
			{
				handlers.Add(this);
			}
		}
		
		private void OnDisable()
		{
			if(handlers.Contains(this))
			{
				handlers.Remove(this);
			}
		}

		public override void AddEvent(plyEvent e)
		{
			switch(e.uniqueIdent)
			{
				case "On Scene Async Loading":
					onAsyncProgressEvents.Add(e);
					break;
				case "On Scene Async Start":
					onAsyncStartEvents.Add(e);
					break;
				case "On Scene Async Done":
					onAsyncEndEvents.Add(e);
					break;
			}
		}

		public override void CheckEvents()
		{
			this.enabled = onAsyncProgressEvents.Count > 0 ||
				onAsyncStartEvents.Count > 0 ||
				onAsyncEndEvents.Count > 0;

			onAsyncProgressEvents.TrimExcess();
			onAsyncStartEvents.TrimExcess();
			onAsyncEndEvents.TrimExcess();
		}

		public static void TrackSceneStart(string scene)
		{
			for(int i = 0, imax = handlers.Count; i < imax; i++)
			{
				handlers[i].SceneStart(scene);
			}
		}
		
		public static void TrackSceneDone(string scene)
		{
			for(int i = 0, imax = handlers.Count; i < imax; i++)
			{
				handlers[i].SceneDone(scene);
			}
		}

		public static void SetAsync(AsyncOperation async)
		{
			for(int i = 0, imax = handlers.Count; i < imax; i++)
			{
				handlers[i].async = async;
				// Enabling here makes Update poll the operation even if CheckEvents had disabled
				// the handler because it had no events.
				handlers[i].enabled = true;
			}
		}

		public static void TrackScene(float progress)
		{
			for(int i = 0, imax = handlers.Count; i < imax; i++)
			{
				handlers[i].SceneProgress(progress);
			}
		}

		void Update()
		{
			if(async != null)
			{
				SceneProgress(async.progress);
			}
		}

		private void SceneStart(string scene)
		{
			RunEvents (onAsyncStartEvents, new plyEventArg("sceneName", scene));
		}

		private void SceneDone(string scene)
		{
			RunEvents (onAsyncEndEvents, new plyEventArg("sceneName", scene));
		}

		private void SceneProgress(float progress)
		{
			// Example: polls of 0.3, 0.3 and 0.6 run the progress events twice, once for 0.3 and
			// once for 0.6; because lastProgress starts at 0, an initial 0 is not reported.
			if(lastProgress != progress)
			{
				RunEvents (onAsyncProgressEvents, 
					new plyEventArg("progress", progress)
					);
				
				lastProgress = progress;
			}
		}
	}
}
