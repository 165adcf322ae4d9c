using plyBloxKit;
using plyGame;
using UnityEngine;

namespace PhotonBlox
{
	/// <summary>
	/// 
	/// Photon Synch Character
	/// 
	/// Synchs the position and direction of a character.
	/// 
	/// </summary>
	
	[plyBlock("Photon", "Serialize", "Synch Character", BlockType.Action, Order = 50, ShowName = "Synch Character", 
            Description = "Serialize the position of a character.\n\nThe object needs to have CharacterController component in order for this to work.")]
	public class PhotonSynchCharacter : plyBlock
	{
        /// <summary>
        /// The rotation speed is read once on the first run and then cached.
        /// </summary>
        [plyBlockField("rotation speed", ShowName = true, ShowValue = true, DefaultObject = typeof(Float_Value), EmptyValueName = "5", SubName = "Rotation Speed")]
        public Float_Value		value = null;	// the rotation speed - defaults to 5

        // --[PRIVATE MEMBERS]------------
        CharacterControllerBase controller = null;
        Quaternion      lastRotation;
		
		/// <summary>
		/// -1 marks "not yet read"; a speed value of exactly -1 is therefore read again on every
		/// run.
		/// </summary>
		float			rSpeed = -1;
        bool            firstUpdate = true;
        PhotonView      view;

        /////////////////////////////////////////////////////////////////////////////////////////////////////
        //
        // Methods
        //
        /////////////////////////////////////////////////////////////////////////////////////////////////////
        public override void Created()
		{
			blockIsValid = true;
        }
		
		public override void Initialise()
		{
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			if (rSpeed == -1) rSpeed = value == null ? 5 : value.RunAndGetFloat();
            if (controller == null) controller = owningBlox.GetComponent<CharacterControllerBase>();

            PhotonStream stream = owningEvent.GetTempVarValue("stream") as PhotonStream;

            if (stream != null)
			{
				if (stream.isWriting)
				{
                    // -- synch position/ rotation when moved -----------------
                    stream.SendNext(owningBlox.transform.position);
                    // Position is sent before facing, and the reader must receive them in the same
                    // order.
                    stream.SendNext(owningBlox.transform.forward);
                }
                else
				{
                    // -- go to position/ direction sent with a dash -----------
                    if (stream.Count > 0)
                    {
                        // Stream.Count guards against an empty packet; the two casts assume the
                        // sender wrote exactly these two Vector3 values.
                        Vector3 v = (Vector3)stream.ReceiveNext();
                        Vector3 r = (Vector3)stream.ReceiveNext();

                        // on first update we just set the position and orientation - this is important when coming from the network
                        // otherwise the start position of the remote character is a bit off
                        if (firstUpdate)
                        {
                            // The first packet teleports the character so a remote copy starts at
                            // the sender's place instead of moving from its spawn point.
                            controller.transform.position = v;
                            controller.transform.forward = r;

                            firstUpdate = false;
                        }
                        else
                        {
                            if (!controller.hint_DoNotMove)
                            {
                                // Marks the controller as network-driven before each move request,
                                // so local input does not also move it.
                                controller.hint_DoNotMove = true;
                            }
                            controller.RequestMoveTo(v, false);
                            // Facing turns over 0.1; the rotation speed field is read but not
                            // passed here.
                            controller.RequestFaceDirection(r, 0.1f);
                        }
                    }
                }
            }
			
			return BlockReturn.OK;
		}
	}
}
