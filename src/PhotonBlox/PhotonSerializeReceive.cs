/*
 * Reads the next item from the PhotonStream in the owning event's "stream" temp variable and uses
 * it as this value block's result.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox {
	[plyBlock ("Photon", "Serialize", "Serialize Receive", BlockType.Value, Order=50, ShowName = "Photon serialize receive", Description = "Read next piece of data from the stream when isReading is true.")]
	public class PhotonSerializeReceive : SystemObject_Value {

		public override BlockReturn Run (BlockReturn param)
		{
			
			var stream = owningEvent.GetTempVarValue ("stream") as PhotonStream;
			// While the stream is writing, value is left as it was; each read consumes one item,
			// in the sender's write order.
			if (stream.isReading) {
				value = stream.ReceiveNext ();
			}

			return BlockReturn.Success;
		}
					
	}
		
}
