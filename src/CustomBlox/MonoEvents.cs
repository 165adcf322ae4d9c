using UnityEngine;
using plyBloxKit;

namespace CustomBlox
{
	/// <summary>
	/// Level event definition. It returns MonoHandler, which registers it by matching its name
	/// against a case string in AddEvent.
	/// </summary>
	public class MonoEvents
	{
		[plyEvent("LorvaLin/Scene", "On Level Was Loaded", Description = "This event is called after a scene was loaded.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- level (int):</b> The build index of the loaded scene.")]
		public class OnLevelWasLoaded : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(MonoHandler);
			}
		}
	}
}
