/*
 * Sets PhotonNetwork.autoJoinLobby from a boolean block, defaulting to true when the field is
 * empty.
 */
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Network", "Auto Join Lobby", 
		BlockType.Event,
		ShowName = "Auto Join Lobby",
		Order = 50,
		Description = "Defines if the PhotonNetwork should join the 'lobby' when connected to the Master server.")]
	public class PhotonAutoJoinLobby : plyBlock 
	{
		[plyBlockFieldAttribute("Value",
			ShowName = false, ShowValue = true,
			DefaultObject = typeof(Bool_Value), EmptyValueName = "true", SubName = "Value")]
		public Bool_Value value;

		public override void Created ()
		{
			blockIsValid = true;
		}

		public override void Initialise ()
		{
		}

		public override BlockReturn Run (BlockReturn param)
		{
			// Without a value block the setting is turned on, matching the field's displayed empty
			// value.
			bool val = value == null ? true : value.RunAndGetBool();

			PhotonNetwork.autoJoinLobby = val;

			return BlockReturn.OK;
		}
	}
}
