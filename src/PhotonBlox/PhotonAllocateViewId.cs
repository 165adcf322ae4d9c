/*
 * Allocates a new Photon view ID, returns it as this block's int value, and sends it with a
 * buffered SetViewId RPC through the owning blox's PhotonView.
 */
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "Photon Network", "Allocate view Id", 
		BlockType.Event,
		ShowName = "Allocate View Id",
        Description = "Allocates a new view Id and automally assign it to the PhotonView.")]
	public class PhotonAllocateViewId : Int_Value 
    {	
        public override BlockReturn Run(BlockReturn param)
        {
			PhotonView photonView = owningBlox.gameObject.GetPhotonView();

			if (photonView == null)
			{
				UnityEngine.Debug.LogError("Can't do manual instantiation without PhotonView component.", owningBlox.gameObject);
				return BlockReturn.Error;
			}

			int viewID = PhotonNetwork.AllocateViewID();
			value = viewID;

			// AllBuffered sends the RPC to everyone in the room and keeps it for players who join
			// later.
			photonView.RPC("SetViewId", PhotonTargets.AllBuffered, viewID);

            return param;
        }
    }
}
