using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    /// <summary>
    /// Called when a PhotonView owned by you is used by the owner to persist the "state". Implemented by a different script usually.
    /// A serialize method might ignore the stream.isWriting value and just read data. 
    /// Purpose is consistency and since it very unlikely that you read and write data in the same method call.
    /// </summary>
    [plyBlockAttribute("Photon", "Serialize", "Serialize Send", BlockType.Action, Order=50,
        ShowName = "Photon serialize", Description = "Add another piece of data to send it when isWriting is true on On Photon Serialize View.")]
    public class PhotonSerializeSend : plyBlock
    {
        [plyBlockFieldAttribute("send", ShowName = true, ShowValue = true, EmptyValueName = "-null-", SubName = "Value")]
        public plyValue_Block value;

        public override void Created()
        {
            blockIsValid = value != null;
        }

        public override void Initialise()
        {
        }

        /// <summary>
        /// Must run inside an event that stores a PhotonStream under the temp var "stream". If it
        /// is absent the cast gives null and isWriting throws.
        /// </summary>
        public override BlockReturn Run(BlockReturn param)
        {
            // The value is evaluated on every run, even when the stream is reading.
            object obj = value.RunAndGetValue();
            PhotonStream stream = owningEvent.GetTempVarValue("stream") as PhotonStream;

            if(stream.isWriting)
            {
                stream.SendNext(obj);
            }

            return BlockReturn.OK;
        }
    }
}
