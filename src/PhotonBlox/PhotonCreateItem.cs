/*
 * Checks an item setting for the scene, with optional position, rotation, forward vector, drop
 * effect, rigidbody flag, delay and result variable. Created calls GameGlobal.Create and marks the
 * block invalid, logging an error, when no item block is attached. Run evaluates the item block
 * and returns Error when its result is not an Item; otherwise it returns OK.
 */
using plyBloxKit;
using plyGame;

using UnityEngine;
using UnityEngine.Networking;


namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "plyGame", "(Deprecated) Create Item",
        BlockType.Event,
		Order = 1,
        Description = "Create an Item in the scene.")]
    public class PhotonCreateItem : plyBlock
    {
        // needs to be SystemObject_Value, because can be an Item that does not have a field to create inherited class
        [plyBlockFieldAttribute("Create Item",
            ShowName = true, ShowValue = true,
            DefaultObject = typeof(Item_plyBlock),
            SubName = "Item - SystemObject",
            Description = "The Item to create.")]
        public SystemObject_Value itVal;
		
        [plyBlockFieldAttribute("at position",
            SubName = "Position - Vector3",
            ShowName = true, ShowValue = true,
            EmptyValueName = "---",
            Description = "[Optional] Position to place the created object in world space.")]
        public Vector3_Value pos;
		
        [plyBlockFieldAttribute("with rotation",
            SubName = "Rotation - Vector3",
            ShowName = true, ShowValue = true,
            EmptyValueName = "---",
            Description = "[Optional] Optional rotation to set the created object to.")]
        public Vector3_Value rot;
        
		/// <summary>
		/// Carries the same sub-name and description as pos, but it is a separate Vector3 value.
		/// </summary>
		[plyBlockFieldAttribute("forward",
            SubName = "Position - Vector3",
            ShowName = true, ShowValue = true,
            EmptyValueName = "---",
            Description = "[Optional] Position to place the created object in world space.")]
        public Vector3_Value fwd;

		[plyBlockFieldAttribute("with drop effect",
            SubName = "Drop Effect - Boolean",
            ShowName = true, ShowValue = true,
            EmptyValueName = "-False-",
            Description = "[Optional] Add controller that will make the item seem to jump out from player towards some random direction and fall on ground.")]
        public Bool_Value dropEffect;

		[plyBlockFieldAttribute("use rigidbody",
            SubName = "Use Rigidbody - Boolean",
            ShowName = true, ShowValue = true,
            EmptyValueName = "-False-",
            Description = "[Optional] Wheter or not the drop effect use rigidbody.")]
        public Bool_Value rigidBody;

		/// <summary>
		/// Whole-number delay; an empty field shows 0.
		/// </summary>
		[plyBlockFieldAttribute("with delay",
            SubName = "Delay - Int",
            ShowName = true, ShowValue = true,
            EmptyValueName = "0",
            Description = "[Optional] How many time should wait to drop the item.")]
        public Int_Value delayCounter;

        [plyBlockFieldAttribute("and set",
            SubName = "Variable",
            ShowName = true, ShowValue = true,
            EmptyValueName = "-nothing-",
            Description = "[Optional] Variable to set with a reference to the created GameObject.")]
        public plyVar_Value saveIn;

		public override void Created ()
		{
			// GameGlobal.Create runs before the validity check, so it happens even when the block
			// ends up invalid.
			GameGlobal.Create ();

			// check if created Item is set
			blockIsValid = itVal != null;
			if (!blockIsValid)
				Log (LogType.Error, "The Item field should be set.");
		}
		
        public override BlockReturn Run(BlockReturn param)
        {
	        // The as-cast turns any result that is not an Item, including null, into null, which
	        // the check below reports as an error.
	        Item itm = itVal.RunAndGetSystemObject() as Item;
	        if (itm == null)
	        {
				Log (LogType.Error, "The Item value is invalid.");
				return BlockReturn.Error;
	        }

            return BlockReturn.OK;
        }
    }
}
