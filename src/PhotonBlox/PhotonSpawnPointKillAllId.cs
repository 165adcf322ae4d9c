/*
 * Finds a PhotonSpawnPoint by numeric id through PhotonSpawnPoint.GetWithID and uses Unity's
 * Invoke to call its KillAll method after an optional delay.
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
	
	[plyBlock("Photon", "Spawn Point", "Kill All with Id", BlockType.Action, ShowName = "Kill all NPC's", Order = 50, 
            Description = "Kill All spawned NPCs from give spawn point.")]
	public class PhotonSpawnPointKillAllId : plyBlock
	{
		/// <summary>
		/// When null, the spawn point with ID 0 is used.
		/// </summary>
		[plyBlockField("from Spawn Point", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "-own-", SubName = "Spawn Point ID",
			Description = "The number id of the Spawn Point.")]
		public Int_Value			target;

        /// <summary>
        /// Delay in seconds before KillAll runs; null gives 0.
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
		
		public override BlockReturn Run(BlockReturn param)
		{
			// Looked up once and cached, so a changed id has no effect after the first Run.
			if (sp == null)	sp = target == null ? PhotonSpawnPoint.GetWithID(0) : PhotonSpawnPoint.GetWithID(target.RunAndGetInt());
			// KillAll is called by name through Invoke on the spawn point component.
			sp.Invoke("KillAll", value != null ? value.RunAndGetFloat() : 0);
			
			return BlockReturn.OK;
		}
	}
}
