/*
 * Sets the local Photon player's TagObject to null, dropping whatever reference was stored there.
 */
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Player", "Clear Player Tag Object", 
		BlockType.Event,
		ShowName = "Clear Player Tag Object",
		Order = 50,
		Description = "Clears local player reference tag object.")]
	public class PhotonClearPlayerTagObject : plyBlock 
	{
		public override void Created ()
		{
			blockIsValid = true;
		}

		public override BlockReturn Run (BlockReturn param)
		{
			PhotonNetwork.player.TagObject = null;
			return BlockReturn.OK;
		}
	}
}
