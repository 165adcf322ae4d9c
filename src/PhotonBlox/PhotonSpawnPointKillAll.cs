/*
 * Finds a PhotonSpawnPoint, either under the owning Blox or under a target object, and uses
 * Unity's Invoke to call its KillAll method after an optional delay.
 */
using plyBloxKit;

using UnityEngine;

namespace PhotonBlox
{
	/// <summary>
	/// 
	/// Photon - Spawn Point  > Kill All NPC
	/// 
	/// - Kills all spawned NPCs if owner.
	/// 
	/// </summary>
	
	[plyBlock("Photon", "Spawn Point", "Kill All", BlockType.Action, ShowName = "Kill all NPC's", Order = 50, 
            Description = "Kill All spawned NPCs from give spawn point.")]
	public class PhotonSpawnPointKillAll : plyBlock
	{
		/// <summary>
		/// When null, the spawn point is searched in the owning Blox's children.
		/// </summary>
		[plyBlockField("from Spawn Point", ShowName = true, ShowValue = true, EmptyValueName = "-own-", SubName = "GameObject",
			Description = "The target Photon Spawn Point.")]
		public GameObject_Value			target;

        /// <summary>
        /// Delay in seconds passed to Invoke; null gives 0.
        /// </summary>
        [plyBlockField("after", ShowName = true, ShowValue = true, DefaultObject = typeof(Float_Value), EmptyValueName = "0", SubName = "Delay")]
        public Float_Value      value; 

		// --[PRIVATE MEMBERS]------------
		PhotonSpawnPoint	sp = null;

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
			// The spawn point is found once and cached, so the target field is evaluated only on
			// the first Run.
			if (sp == null)	sp = target == null ? owningBlox.GetComponentInChildren<PhotonSpawnPoint>() : target.RunAndGetGameObject().GetComponentInChildren<PhotonSpawnPoint>();
			// Invoke calls KillAll by name on the spawn point component itself.
			sp.Invoke("KillAll", value != null ? value.RunAndGetFloat() : 0);
			
			return BlockReturn.OK;
		}
	}
}
