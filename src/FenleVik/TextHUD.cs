using UnityEngine;

namespace FenleVik
{
	/// <summary>
	/// Marks a text HUD made by AddTextHUD; the character's ActorHandler keeps it in textHUD. A FollowObject on
	/// the same object keeps it over the character.
	/// </summary>
	public class TextHUD : MonoBehaviour
	{
	}
}
