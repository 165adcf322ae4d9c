/*
 * Condition block that is true when an equip slot on the target's EquipmentSlots component holds
 * an item; the slot is named by a string or numbered by an integer. Created makes sure the game
 * globals exist, turns caching on for an empty target, and marks the block invalid when there is
 * no slot input. Run finds the component only while none is held, then evaluates the slot on every
 * run and calls ItemInSlot by index or by name.
 */
using UnityEngine;
using plyBloxKit;

namespace plyGame
{
	[plyBlockAttribute("LorvaLin", "plyGame", "Has Item in EquipSlot", BlockType.BlockCode, Order = 4,
		ShowName = "Has Item in",
		ReturnValueString = "Return - Boolean",
		ReturnValueType = typeof(Bool_Value),
		CustomStyle = "plyBlox_VarYellowDark",
		Description = "Returns true if there is any item equipped in the specified equip slot.")]
	public class HasItemEquipped : Bool_Value
	{
		[plyBlockField("Equip Slot", ShowName = true, ShowValue = true,
			DefaultObject = typeof(String_Value),
			SubName = "Slot - String/ Integer",
			Description="Slot to look in. This can be either the name (string) of the index (integer) of the slot. Any other value type will throw an error.")]
		public plyValue_Block slot;

		[plyBlockField("of", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject", Description="The target object that has equip slots.")]
		public GameObject_Value target;

		[plyBlockField("Cache target",
			Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;
		/// <summary>
		/// Component found on the target. Only this is cached; the slot value is read fresh on
		/// every run.
		/// </summary>
		EquipmentSlots equipSlots;

		public override void Created()
		{
			GameGlobal.Create();
			if (target == null)
			{
				cacheTarget = true;
			}
			blockIsValid = slot != null;
			if (!blockIsValid)
			{
				Log(LogType.Error, "The Slot must be set.");
			}
		}

		public override BlockReturn Run(BlockReturn param)
		{
			// The target object is resolved only when no component is held.
			if (equipSlots == null)
			{
				GameObject obj = (target == null) ? owningBlox.gameObject : target.RunAndGetGameObject();
				if (obj == null)
				{
					Log(LogType.Error, "The Target is invalid.");
					return BlockReturn.Error;
				}
				equipSlots = obj.GetComponent<EquipmentSlots>();
				if (equipSlots == null)
				{
					Log(LogType.Error, "The Target is invalid. Could not find Equipment Slot component on it.");
					return BlockReturn.Error;
				}
			}

			object ret = slot.RunAndGetValue();
			if (ret==null)
			{
				Log(LogType.Error, "The Slot value was null.");
				return BlockReturn.Error;
			}
			// The type must match exactly, so only int and string pass. An integer block giving 2
			// calls ItemInSlot(2), and a string "Head" calls the name overload, while a float 2.0
			// falls to the error branch.
			if (ret.GetType()==typeof(int))
			{
				value = equipSlots.ItemInSlot((int)ret) != null;
			}
			else if (ret.GetType()==typeof(string))
			{
				value = equipSlots.ItemInSlot((string)ret) != null;
			}
			else
			{
				Log(LogType.Error, "The Slot field must be of type string or integer.");
				// Error returns skip the clearing below, so the component stays held into the next
				// run even when cacheTarget is false.
				return BlockReturn.Error;
			}
			
			if (!cacheTarget)
			{
				equipSlots = null;
			}
			return BlockReturn.OK;
		}
	}
}
