/*
 * Stops a PhotonSpawnPoint by setting its state to Closed. It finds the spawn point under a target
 * object, or under the owning Blox when no target is set.
 */
using plyBloxKit;
using UnityEngine;

namespace PhotonBlox
{
	/// <summary>
	/// 
	/// Photon - Stop Spawn
	/// 
	/// Stops a spawn point from spawning.
	/// 
	/// </summary>
	
	[plyBlock("Photon", "Spawn Point", "Stop Spawn", BlockType.Action, ShowName = "Stop", Order = 50, 
		Description = "Stop a spawn point from spawning.")]
	public class StopSpawn : plyBlock
	{
		/// <summary>
		/// When null, the spawn point is searched in the owning Blox's children.
		/// </summary>
		[plyBlockField("Spawn Point", ShowName = true, ShowValue = true, EmptyValueName = "-own-", ShowAfterField = "to Spawn", SubName = "GameObject",
			Description = "The target Photon Spawn Point.")]
		public GameObject_Value		target;					// the game object reference
		
		// --[PRIVATE MEMBERS]------------
		PhotonSpawnPoint		sp = null;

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
			// Found once and cached, so the target is evaluated only on the first Run.
			if (sp == null)	sp = target == null ? owningBlox.GetComponentInChildren<PhotonSpawnPoint>() : target.RunAndGetGameObject().GetComponentInChildren<PhotonSpawnPoint>();
			// Sets the state at once, with no delay.
			sp.state = PhotonSpawnPoint.State.Closed;

			return BlockReturn.OK;
		}
	}
}
