/*
 * Removes a number of copies of one Item from an ItemBag. The count is checked first, then the bag
 * is resolved and possibly cached, then the item input is evaluated. Finally RemoveItemFromBag is
 * called once per copy. The bag comes from the target, or from the owning object when no target is
 * set.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;

namespace plyGame
{
	[plyBlockAttribute("Items", "Bag (plyRPG)", "Remove from Bag (2)", blockType=BlockType.Command, Order=3,
	                   Description="Removes specified Item from Bag. Will remove first copy of the Item it finds in the Bag. Allows you to specify how many copies to attempt to remove.")]
	/// <summary>
	/// Item remove from bag block. Allows the Item value to have a Default Object and a count of copies to remove.
	/// </summary>
	public class Bag_RemoveItem_plyBlock2 : plyBlock
	{
		[plyBlockField("Remove", ShowAfterField="from Bag", ShowName=true, ShowValue=true, DefaultObject=typeof(Item_plyBlock), SubName="Item - SystemObject", Description="The Item to remove.")]
		public SystemObject_Value itVal;
		[plyBlockField("of", ShowName=true, ShowValue=true, EmptyValueName="-self-", SubName="Target - GameObject", Description = "The target object that has a bag.")]
		public GameObject_Value target;
		[plyBlockField("", ShowAfterField="items", ShowName=true, ShowValue=true, EmptyValueName="-1-", SubName="Count - Integer", Description="How many copies of item to remove. Will silently fail if there are not enough copies to remove.")]
		public Int_Value count;

		[plyBlockField("drop option", ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Description="What should be done with removed Item.")]
		public ItemBag.ItemDropOption dropOpt = ItemBag.ItemDropOption.DestroyIt;
		
		[plyBlockField("Cache target", Description="Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;
		
		public override void Created ()
		{
			GameGlobal.Create();
			// A self target cannot change, so caching is forced on.
			if(target == null) cacheTarget = true;
			blockIsValid = itVal != null;
			if(!blockIsValid) {
				Log(LogType.Error, "The Item field should be set.");
			}
		}
		
		private ItemBag bag;
		
		public override BlockReturn Run (BlockReturn param)
		{
			// An unset count field means one copy.
			int cnt = count == null ? 1 : count.RunAndGetInt();
			// A zero or negative count returns Normal before the target or item is evaluated. In
			// that case an invalid target goes unreported.
			if(cnt <= 0) return BlockReturn.Normal;
			
			if(bag == null) {
				GameObject t = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
				if(t == null) {
					Log(LogType.Error, "The Target is invalid.");
					return BlockReturn.Error;
				}
				
				bag = t.GetComponent<ItemBag>();
				if(bag == null) {
					Log(LogType.Error, "The Target is invalid. Could not find Item Bag component on it.");
					return BlockReturn.Error;
				}
			}
			
			// The item is evaluated on every run, even while the bag is cached. A result that is
			// not an Item is an error.
			Item it = itVal.RunAndGetSystemObject() as Item;
			if(it == null) {
				Log(LogType.Error, "The Item value is invalid.");
				return BlockReturn.Error;
			}
			
			// Any result of each call is ignored. Asking for 5 copies when the bag holds 2 still
			// makes 5 calls, and the block returns Normal.
			for(int i = 0; i < cnt; i++) bag.RemoveItemFromBag(it, dropOpt, true);
			
			// Without caching, the bag is dropped so the next run resolves the target again.
			if(!cacheTarget) bag = null;
			
			return BlockReturn.Normal;
		}
	}
}
