using UnityEngine;
using UnityEngine.UI;
using plyGame;

namespace PhotonBlox
{
	/// <summary>
	/// Game menu.
	/// </summary>
	public class GameMenu : MonoBehaviour
	{
		/// <summary>
		/// The text components for the save slot buttons.
		/// </summary>
		public Text[] text;

		/// <summary>
		/// The format of the text for each save slot button.
		/// The format arguments are (1) slot number and (2) slot datetime and description, or the 'empty' string.
		/// </summary>
		[TextArea]
		public string format = "Save to Slot {0}\n{1}";

		/// <summary>
		/// String to use for a empty save game slot.
		/// </summary>
		public string empty = "-Empty-";

		/// <summary>
		/// Timestamps are reread every time the menu is shown.
		/// </summary>
		void OnEnable()
		{
			UpdateSaveButtonText();
		}

		/// <summary>
		/// Saves the game to the given slot.
		/// </summary>
		/// <param name="slot">Slot (index starting at zero).</param>
		public void SaveGame(int slot)
		{
			GameGlobal.SetActiveSaveSlot(slot);
			GameGlobal.SaveGameSession();	// save the game
			UpdateSaveButtonText();			// update save game slot datetime display
		}

		private void UpdateSaveButtonText()
		{
			for(int i=0, ilen=text.Length; i<ilen; i++)
			{
				string sdt = GameGlobal.GetSlotDateTime(i);
				// Button i shows save slot i, numbered from one, so text[0] reads "Save to Slot
				// 1".
				text[i].text = string.Format(format, i+1, (string.IsNullOrEmpty(sdt) ? empty : sdt));
			}
		}
	}
}
