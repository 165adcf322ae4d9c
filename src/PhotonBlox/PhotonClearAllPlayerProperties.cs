/*
 * Clears every custom property of one Photon player through PhotonPlayerProps.ClearAllProperties,
 * choosing the player from a flexible input.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Player", "Clear All Properties", 
		BlockType.Event,
		ShowName = "Clear All Properties",
		Description = "Clear all player properties.")]
	public class PhotonClearAllPlayerProperties : plyBlock
    {	
		[plyBlockFieldAttribute("from Player",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "-Local-",
			Description = "The target PhotonPlayer.")]
		public plyValue_Block p;

		private PhotonView pv;

        public override BlockReturn Run(BlockReturn param)
        {
			PhotonPlayer plr = null;

			// An empty field means the local player. Otherwise a PhotonPlayer result is used
			// directly, a GameObject through its PhotonView's owner, and a PhotonView through its
			// owner. Any other result leaves plr null.
			if (p == null) plr = PhotonNetwork.player;
			else 
			{
				object plrTest = p.RunAndGetValue();
				if (plrTest is PhotonPlayer) plr = plrTest as PhotonPlayer;
				else if (plrTest is GameObject) plr = (plrTest as GameObject).GetPhotonView().owner;
				else if (plrTest is PhotonView) plr = (plrTest as PhotonView).owner;
			}

			PhotonPlayerProps.ClearAllProperties(plr);

            return BlockReturn.OK;
        }
    }
}
