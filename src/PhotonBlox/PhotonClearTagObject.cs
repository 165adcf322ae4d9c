/*
 * Sets TagObject to null on the owner of a PhotonView, taken either from a block or from the
 * owning blox. When no view or no owner is found, nothing is changed and the run still returns OK.
 */
using plyBloxKit;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Player", "Clear Tag Object", 
		BlockType.Event,
		ShowName = "Clear Tag Object",
		Order = 50,
		Description = "Clears player reference tag object.")]
	public class PhotonClearTagObject : plyBlock
    {		
		[plyBlockFieldAttribute("from",
			ShowName = true, ShowValue = true, 
			EmptyValueName = "-own-",
			SubName = "Photon View",
			Description = "The target photonView from where PhotonPlayer is going to be get.")]
		public SystemObject_Value view;

		private PhotonView pv;

		public override void Created ()
		{	
			blockIsValid = true;
		}

		public override BlockReturn Run (BlockReturn param)
		{
			// The view is resolved on every run. An empty field uses the PhotonView of the
			// owning blox.
			pv = view == null ? PhotonView.Get(owningBlox) : view.RunAndGetSystemObject() as PhotonView;

			// A block result that is not a PhotonView becomes null through the as-cast and is
			// skipped by this check.
			if (pv != null && pv.owner != null) pv.owner.TagObject = null;

            return BlockReturn.OK;
        }
    }
}
