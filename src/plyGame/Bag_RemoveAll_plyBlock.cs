/*
 * Empties an ItemBag by removing every item one copy at a time, handling each removed copy
 * according to dropOpt. The bag comes from the target, or from the owning object when none is set,
 * and is kept between runs when caching is on. Created leaves blockIsValid untouched, because the
 * block has no required fields.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;
using System.Collections.Generic;

namespace plyGame
{
	[plyBlockAttribute("Items", "Bag (plyRPG)", "Remove from Bag (ALL)", blockType=BlockType.Command, Order=3,
	                   ShowName="Remove all from Bag",
	                   Description="Removes all Items from Bag.")]
	/// <summary>
	/// Item remove all from bag block.
	/// </summary>
	public class Bag_RemoveAll_plyBlock : plyBlock
	{
		[plyBlockField("of", ShowName=true, ShowValue=true, EmptyValueName="-self-", SubName="Target - GameObject", Description = "The target object that has a bag.")]
		public GameObject_Value target;
		
		[plyBlockField("drop option", ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Description="What should be done with removed Item.")]
		public ItemBag.ItemDropOption dropOpt = ItemBag.ItemDropOption.DestroyIt;
		
		[plyBlockField("Cache target", Description="Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;
		
		public override void Created ()
		{
			GameGlobal.Create();
			if(target == null) cacheTarget = true;
		}
		
		private ItemBag bag;
		
		public override BlockReturn Run (BlockReturn param)
		{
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
			
			// The loop walks a copy of bag.items. Whatever the removals do to the bag's own list
			// cannot shift or shorten the list being iterated.
			List<ItemBag.ItemInBag> itList = new List<ItemBag.ItemInBag>();
			itList.AddRange(bag.items);
			for(int i = 0; i < itList.Count; i++) {
				// The stack size is read from the snapshot entry before any removal. An entry with
				// stack 3 leads to three removal calls for that item.
				int cnt = itList[i].stack;
				for(int j = 0; j < cnt; j++) {
					bag.RemoveItemFromBag(itList[i].item, dropOpt, true);
				}
			}
			
			// Without caching, the bag is dropped so the next run resolves the target again.
			if(!cacheTarget) bag = null;
			
			return BlockReturn.Normal;
		}
	}
}
