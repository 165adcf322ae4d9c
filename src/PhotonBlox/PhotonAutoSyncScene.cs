/*
 * Copies the result of a boolean block into PhotonNetwork.automaticallySyncScene each time the
 * block runs.
 */
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Network", "Automaically Sync Scene", 
		BlockType.Event,
		ShowName = "Automaically Sync Scene",
		Order = 50,
		Description = "Defines if all clients in a room should load the same level as the Master Client (if that used PhotonNetwork.LoadLevel).\n\nTo synchronize the loaded level, the Master Client should use PhotonNetwork.LoadLevel.\nAll clients will load the new scene when they get the update or when they join.\n\nInternally, a Custom Room Property is set for the loaded scene. When a client reads that and is not in the same scene yet, it will immediately pause the Message Queue(PhotonNetwork.isMessageQueueRunning = false) and load. When the scene finished loading, UN will automatically re-enable the Message Queue.")]
	public class PhotonAutoSyncScene : plyBlock 
	{
		[plyBlockFieldAttribute("Auto Sync",
			ShowName = false, ShowValue = true,
			DefaultObject = typeof(Bool_Value), EmptyValueName = "-false-", SubName = "Auto Sync",
			Description = "Wheter or not we should auto sync the level.")]
		public Bool_Value autoSync;

		public override void Created ()
		{
			// Validity requires an attached Auto Sync block, which is why Run calls it without a
			// null check. An empty field leaves the block invalid instead of applying false, even
			// though its label shows false.
			blockIsValid = autoSync != null;
		}

		public override BlockReturn Run (BlockReturn param)
		{
			PhotonNetwork.automaticallySyncScene = autoSync.RunAndGetBool();

			return BlockReturn.OK;
		}
	}
}
