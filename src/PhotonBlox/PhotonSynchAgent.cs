using plyBloxKit;
using plyGame;

using UnityEngine;
using UnityEngine.AI;

namespace PhotonBlox
{
	/// <summary>
	/// 
	/// Photon Synch Agent
	/// 
	/// Synchs the destination movements of a nav mesh agent.
	/// 
	/// </summary>
	
	[plyBlock("Photon", "Serialize", "Synch Agent", BlockType.Action, Order = 50, ShowName = "Serialize Agent Position", 
            Description = "Serialize the position of a nav mesh agent.\n\nThe object needs to have CharacterController and NavMeshAgent components in order for this to work.")]
	public class PhotonSynchAgent : plyBlock
	{
		// --[PRIVATE MEMBERS]------------
		NavMeshAgent			agent = null;
        CharacterControllerBase controller = null;
        Actor                   actor = null;
        /// <summary>
        /// The first received position is applied as a teleport, so a remote agent does not walk in
        /// from where it was created.
        /// </summary>
        bool                    firstTime = true;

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
			if (agent == null)      agent = owningBlox.GetComponent<NavMeshAgent>();
            if (controller == null) controller = owningBlox.GetComponent<CharacterControllerBase>();
            if (actor == null)      actor = owningBlox.GetComponent<Actor>();

            // Relies on the serialize event setting the "stream" temp variable; run from any other
            // event, it is null.
            PhotonStream stream = owningEvent.GetTempVarValue("stream") as PhotonStream;

			if (stream.isWriting)
			{
				// The destination is written on every serialize, so the reader always has an item
				// to read and the stream order stays aligned with other blocks.
				stream.SendNext(agent.destination);
			}
			else
			{
				object v = stream.ReceiveNext();

				if (v is Vector3)
				{
                    // Dead actors are moved straight to the position, since a move request is not
                    // used for them.
                    if (firstTime || (actor != null && actor.IsDead()))
                    {
                        firstTime = false;
                        owningBlox.transform.position = (Vector3)v;
                    }
                    else
                    {
					    controller.RequestMoveTo((Vector3)v, false);
                    }
				}
			}
			
			return BlockReturn.OK;
		}
	}
}
