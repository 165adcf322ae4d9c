/*
 * Equips an Item into a named slot on an EquipmentSlots component. Created requires both the item
 * field and the slot name field, and logs a separate error for each missing one. Run resolves the
 * slots component and optionally caches it, then evaluates the item and the slot name on every
 * run. Those two are passed with failSilent and dropOpt to EquipItem, and a false result becomes
 * an error.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;

namespace plyGame
{
	[plyBlockAttribute("Items", "Equip (plyRPG)", "Equip Item (2)", blockType=BlockType.Command, Order=4,
	                   Description="Alternative Block which allows different way to specify Slot name.")]
	/// <summary>
	/// Equip item 2 block.
	/// </summary>
	public class Equip_Item2_plyBlock : plyBlock
	{
		[plyBlockField("Equip Item", ShowName=true, ShowValue=true, DefaultObject=typeof(Item_plyBlock), SubName="Item - SystemObject", Description="The Item to equip.")]
		public SystemObject_Value itVal;
		[plyBlockField("to Slot", ShowName=true, ShowValue=true, DefaultObject=typeof(String_Value))]
		public String_Value slotName;
		
		[plyBlockField("of", ShowName=true, ShowValue=true, EmptyValueName="-self-", SubName="Target - GameObject", Description = "The target object that has equip slots.")]
		public GameObject_Value target;
		[plyBlockField("failSilent", Description="If set then visually equip will fail silently if a child/ dummy object with the correct equip slot tag name was not found in the character hierarchy. You can toggle this off to debug and turn it on when you have cases where an item should not actually appear visually (for example equipping rings)")]
		public bool failSilent;

		[plyBlockField("drop option", ShowAfterField="existing Item", ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Description="What should happen with the Item, in same slot, that is unequipped and when there is no space in the bag for it (or no bag on the character).")]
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
			
			// This check runs even when the item field has already failed, so both problems are
			// logged together. blockIsValid ends false if either field is missing.
			if(slotName == null) {
				Log(LogType.Error, "Slot name must be specified");
				blockIsValid = false;
			}
		}
		
		private EquipmentSlots slots;
		
		public override BlockReturn Run (BlockReturn param)
		{
			if(slots == null) {
				GameObject t = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
				if(t == null) {
					Log(LogType.Error, "The Target is invalid.");
					return BlockReturn.Error;
				}
				
				// Only this component is looked up. Both a null object and a missing component end
				// the run with Error, and nothing is cached.
				slots = t.GetComponent<EquipmentSlots>();
				if(slots == null) {
					Log(LogType.Error, "The Target is invalid. Could not find Equipment Slots component on it.");
					return BlockReturn.Error;
				}
			}
			
			// The item and the slot name are evaluated on every run. A changed slot name therefore
			// takes effect even while the slots component stays cached.
			Item it = itVal.RunAndGetSystemObject() as Item;
			if(it == null) {
				Log(LogType.Error, "The Item value is invalid.");
				return BlockReturn.Error;
			}
			
			string slotName = this.slotName.RunAndGetString();
			// A false result from EquipItem is reported as an error. The early return also skips
			// the cache reset below, so the slots component stays held after a failed equip.
			if(!slots.EquipItem(it, slotName, failSilent, dropOpt)) {
				Log(LogType.Error, "Failed to equip item.");
				return BlockReturn.Error;
			}
			
			// Without caching, the slots component is dropped so the next run resolves the target
			// again.
			if(!cacheTarget) slots = null;
			
			return BlockReturn.Normal;
		}
	}
}
