/*
 * Declares the three screen events that blox can use, and each HandlerType returns
 * ScreenEventHandler. Each attribute's second argument is the same string that
 * ScreenEventHandler.AddEvent switches on to put the event into its show, hide or hide-all list.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	public class ScreenEvents
	{
		/// <summary>
		/// ScreenEventHandler creates param entries only for the parameters actually passed, so
		/// param1 to param4 may be absent and more than four are possible.
		/// </summary>
		[plyEvent("LorvaLin/Screens", "On Show Screen", Description = "This event is called when a Screen is shown.\n\n" +		
			"\n\nThe following Temporary variable will be set:\n\n" + 
			"<b>- screenName (String):</b> The name of the Screen being displayed.\n" + 
			"<b>- screenObject (GameObject):</b> The GameObject of the Screen being displayed.\n" +		
			"<b>- isPersistent (Boolean):</b> Wheter or not this screen is persistent.\n" +
			"<b>- param1 (Any Value):</b> [Optional] The first parameter sent from Show Screen block.\n" +
			"<b>- param2 (Any Value):</b> [Optional] The second parameter sent from Show Screen block.\n" +
			"<b>- param3 (Any Value):</b> [Optional] The third parameter sent from Show Screen block.\n" +
			"<b>- param4 (Any Value):</b> [Optional] The fourth parameter sent from Show Screen block.")]
		public class OnShowScreen : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(ScreenEventHandler);
			}
		}
		
		[plyEvent("LorvaLin/Screens", "On Hide Screen", Description = "This event is called when a Screen is hidden.\n\n" +		
			"\n\nThe following Temporary variable will be set:\n\n" + 
			"<b>- screenName (String):</b> The name of the Screen being displayed.")]
		public class OnHideScreen : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(ScreenEventHandler);
			}
		}	

		/// <summary>
		/// Runs with no temporary variables.
		/// </summary>
		[plyEvent("LorvaLin/Screens", "On Hide All Screens", Description = "This event is when all Screens are hidden.")]
		public class OnHideAllScreens : plyEvent
		{
			public override System.Type HandlerType()
			{
				return typeof(ScreenEventHandler);
			}
		}
	}
}
