using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
	/// <summary>
	/// 
	/// Photon Transfer Ownership
	/// 
	/// Transfers the ownership of this PhotonView (and GameObject) to another player.
	/// 
	/// </summary>
	[plyBlock("Photon", "Photon View", "Transfer Ownership", BlockType.Action, ShowName = "Transfer Ownership", Order = 50,
		Description = "Transfers the ownership of this PhotonView (and GameObject) to another player.")]
	public class PhotonTransferOwnership : plyBlock
	{
		/// <summary>
		/// Left empty, the PhotonView of this blox is used.
		/// </summary>
		[plyBlockField("from photonView", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Photon View",
			Description = "The target photonView where the RPC is going to be called.")]
		public GameObject_Value				view;	// the target photon view to raise the event on

		/// <summary>
		/// PlayerId must be set; the shown default text is only its editor label.
		/// </summary>
		[plyBlockField("to player ID", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "-0-", SubName = "Player ID - Int",
			Description = "The target player ID to transfer ownership.")]
		public Int_Value					playerId;	// the target player id

		public override void Created()
		{
			blockIsValid = true;
		}

		public override void Initialise()
		{
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			PhotonView pv = view == null ? PhotonView.Get (owningBlox) : PhotonView.Get (view.RunAndGetGameObject ());

			// Photon player IDs start at 1, so 0 does not name a player.
			pv.TransferOwnership(playerId.RunAndGetInt ());

			return BlockReturn.OK;
		}
	}
}
