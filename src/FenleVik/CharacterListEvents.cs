/*
 * Declares one plyBlox event under LorvaLin/Character, whose editor description lists the
 * temporary variables set when a character spot shows a character. The nested class holds no state
 * or logic; its single override only names the handler type that serves it.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
	/// <summary>
	/// Character select event definition. It returns CharacterListHandler, which registers it by
	/// matching its name against a case string in AddEvent.
	/// </summary>
	public class CharacterListEvents
	{
		[plyEvent("LorvaLin/Character", "On Character Displayed", Description = "This event is called when a Character Spot displays a character.\n\n" +
			"The following Temporary variable will be set:\n\n" +
			"<b>- hasChanged (Boolean):</b> Whether the index differs from the one displayed before.\n" +
			"<b>- index (int):</b> The index of the character in the Player Manager's character list.\n" +
			"<b>- object (GameObject):</b> The GameObject of the displayed character.\n" +
			"<b>- actorData (BasicDefinition):</b> The definition (name, description...) of the character's Actor.\n" +
			"<b>- classData (BasicDefinition):</b> The definition of the character's Actor Class.\n" +
			"<b>- actor (Actor):</b> The Actor of the displayed character.\n" +
			"<b>- blox (plyBlox):</b> The plyBlox of the displayed character.")]
		public class OnCharacterDisplayed : plyEvent
		{
			public override System.Type HandlerType()
			{
				// A type, not an instance, is returned, so every On Character Displayed event
				// placed in a blox points at the same handler type.
				return typeof(CharacterListHandler);
			}
		}
	}
}
