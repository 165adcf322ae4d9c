/*
 * Declares three plyBlox events under LorvaLin/Scene that frame one asynchronous scene load: a
 * start event with the scene name, repeated progress reports from 0 to 1, and a done event with
 * the name again. Each class only overrides HandlerType, so all three share one handler type and
 * differ only in their attribute names and descriptions.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	/// <summary>
	/// Asynchronous scene loading event definitions. All three return SceneHandler, which registers
	/// each one by matching its name against a case string in AddEvent.
	/// </summary>
	public class SceneEvents
	{
		/// <summary>
		/// Renaming any of these display names needs the same change to the matching case string in
		/// SceneHandler.
		/// </summary>
		[plyEvent("LorvaLin/Scene", "On Scene Async Loading", Description = "This event is called while a scene loads asynchronously, each time its progress changes.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- progress (float):</b> The loading progress, from 0 to 1.")]
		public class OnSceneAsyncLoading : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(SceneHandler);
			}
		}

		[plyEvent("LorvaLin/Scene", "On Scene Async Start", Description = "This event is called when a scene starts loading asynchronously.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- sceneName (String):</b> The name of the scene being loaded.")]
		public class OnSceneAsyncStart : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(SceneHandler);
			}
		}

		[plyEvent("LorvaLin/Scene", "On Scene Async Done", Description = "This event is called when an asynchronous scene load is done.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- sceneName (String):</b> The name of the loaded scene.")]
		public class OnSceneAsyncDone : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(SceneHandler);
			}
		}
	}
}
