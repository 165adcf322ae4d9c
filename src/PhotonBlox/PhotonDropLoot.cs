/*
 * Drops the rewards of a named loot table through PhotonCrowdManager, either straight into a
 * target's bag or as items in the world at a position. The optional subject's PhotonObject goes
 * along with world drops. For bag drops, that reference is replaced by the target's PhotonObject,
 * so the subject is not passed.
 */
using System;

using UnityEngine;

using plyBloxKit;
using plyGame;

using ExitGames.Client.Photon;

namespace PhotonBlox
{
	[plyBlock ("Photon", "plyGame", "Drop Loot", BlockType.Action, Order = 2, Description = "Create the rewards defined in a Loot Table.")]
	public class PhotonDropLoot : plyBlock
	{
		[plyBlockField ("Photon Drop Loot", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), SubName = "Loot Table - String", Description = "Name of Loot Table.")]
		public String_Value name;

		[plyBlockField ("at", SubName = "Position - Vector3", ShowName = true, ShowValue = true, DefaultObject = typeof(Vector3_Value), Description = "Position from which to drop loot.")]
		public Vector3_Value pos;

		[plyBlockField ("with Subject", SubName="Subject - GameObject", ShowName = true, ShowValue = true, EmptyValueName="none", Description = "The NPC or other Object involved in the Drop, if any. Needed when you specified the use of NPC Levels or Subject in the Loot Table.")]
		public GameObject_Value npc;
		
        [plyBlockField ("Direct to Bag", Description = "If this is set then the loot will be added to the Player bag directly. The Position and Y-Mod options are ignored in this case.")]
        public bool directToBag;
		[plyBlockField ("of", SubName = "Target - GameObject", ShowName = true, ShowValue = true, EmptyValueName = "none", Description = "The PhotonCharacter who is going to receive the loot direct to the bag. Use this only if Direct To Bag is true.")]
		public GameObject_Value target;

		[plyBlockField ("Y mod", Description = "Y offset to create the loot drops at. Normally you pass in the position of and object for 'position' but you might not want the items to drop from the feet so add a height offset here.")]
		public float yMod = 0.5f;

		public PhotonDropLoot() : base()
		{
			
		}
		
		public override void Created()
		{
            // GameGlobal.Create runs on every Created call, before the name field is checked.
            GameGlobal.Create();

            blockIsValid = name != null;
			
			if (!blockIsValid)
				Log(LogType.Error, "The name field should be set.");
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			GameObject tmpNpc = npc == null ? null : npc.RunAndGetGameObject();
			PhotonObject mPN = null;
			// A subject without a PhotonObject component leaves the reference null.
			if (tmpNpc != null)
				mPN = tmpNpc.GetComponent<PhotonObject>();


            if (directToBag)
            {
                GameObject tmpTarget = target == null ? null : target.RunAndGetGameObject();
                if (tmpTarget == null)
                {
                    Log(LogType.Error, "Target must be specified in order to receive loot drop direct to the bag.");
                    // Break is returned instead of OK, and no loot is dropped.
                    return (BlockReturn.Break);
                }

                // If the target has no PhotonObject, null is passed on as it is.
                mPN = tmpTarget.GetComponent<PhotonObject>();

                PhotonCrowdManager.DropLootToPlayerBag(this.name.RunAndGetString(), mPN);
            }
            else
            {

                // A missing position field means the world origin, and yMod is added afterwards,
                // so position (2, 0, 5) with yMod 0.5 drops loot at (2, 0.5, 5).
                Vector3 tmpPos = ((pos==null) ? Vector3.zero : pos.RunAndGetVector3()) + new Vector3(0, yMod, 0);

                PhotonCrowdManager.DropLoot(this.name.RunAndGetString(), tmpPos, mPN);
            }
			return BlockReturn.OK;
		}
	}
}
