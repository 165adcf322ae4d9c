// Stand-in for plyGame (plyRPG) items: Item and its pool, ItemsAsset definitions, ItemBag, EquipmentSlots, LootAsset,
// the item events (EventHandler_Item), the Item value block and the Transform.GetFirstChildWithTag extension.
using System.Collections;
using System.Collections.Generic;
using plyBloxKit;
using plyCommon;
using UnityEngine;

namespace plyGame
{
	public interface IplyPool
	{
		GameObject Instantiate(GameObject prefab);
		GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation);
		void Destroy(GameObject gameObject);
	}

	public class Item : Targetable
	{
		public enum ItemLocation { Ground, Empty }
		// Creates and destroys item objects when set.
		public static IplyPool ItemPool;
		public UniqueID prefabId = new UniqueID();
		public BasicDefinition def = new BasicDefinition();
		public int maxStack = 1, equipSlot = -1;
		public bool canEquip, freezeRotWhenDrop;

		static Item() { Engine.Resetting += () => ItemPool = null; }

		public plyBlox blox { get { return GetComponent<plyBlox>(); } }
		public PersistableObject persistObj { get { return GetComponent<PersistableObject>(); } }

		// A new object of the item definition with this prefab id, under parent when given.
		public static Item CreateItem(UniqueID prefabId, ItemLocation location, Vector3 pos, Quaternion rot, Transform parent = null)
		{
			Item def = ItemsAsset.Instance.GetDefinition(prefabId);
			if (def == null) return null;
			GameObject go = ItemPool != null ? ItemPool.Instantiate(def.gameObject, pos, rot) : Object.Instantiate(def.gameObject, pos, rot);
			if (parent != null) go.transform.SetParent(parent, true);
			return go.GetComponent<Item>();
		}

		// As above; dropEffect turns it to face forward, useRigidbody gives it a Rigidbody.
		public static Item CreateItem(UniqueID prefabId, ItemLocation location, Vector3 pos, Quaternion rot, Transform parent, bool dropEffect, Vector3 forward, int delayCounter, bool useRigidbody)
		{
			Item it = CreateItem(prefabId, location, pos, rot, parent);
			if (it == null) return null;
			if (dropEffect) it.transform.forward = forward;
			if (useRigidbody && !it.GetComponent<Rigidbody>()) it.gameObject.AddComponent<Rigidbody>();
			return it;
		}

		internal static void Remove(Item it)
		{
			if (!it) return;
			if (ItemPool != null) ItemPool.Destroy(it.gameObject);
			else Object.Destroy(it.gameObject);
		}
	}

	// Value block holding an Item.
	public class Item_plyBlock : SystemObject_Value { }

	public class ItemsAsset : ScriptableObject
	{
		public List<string> equipSlots = new List<string>();
		public List<GameObject> itemFabs = new List<GameObject>();
		public static ItemsAsset Instance { get { return GameGlobal.Instance.Asset<ItemsAsset>(); } }
		public int GetDefinitionIdx(UniqueID id) { return itemFabs.FindIndex(g => g && g.GetComponent<Item>() && g.GetComponent<Item>().prefabId == id); }
		public Item GetDefinition(UniqueID id) { int i = GetDefinitionIdx(id); return i < 0 ? null : itemFabs[i].GetComponent<Item>(); }
	}

	// Item events run by name in a blox, with the temp vars item, owner and slot.
	public class EventHandler_Item : plyEventHandler
	{
		public class Message
		{
			public int slot;
			public Item item;
			public GameObject owner;
		}

		public static void Run(plyBlox b, string ident, Message m) { Run(b, ident, new plyEventArg("item", m.item), new plyEventArg("owner", m.owner), new plyEventArg("slot", m.slot)); }

		public static void Run(plyBlox b, string ident, params plyEventArg[] args)
		{
			if (b == null) return;
			foreach (plyEvent ev in b.events.FindAll(x => x.name == ident || x.uniqueIdent == ident)) b.RunEvent(ev, args);
		}
	}

	// Item definitions with stack counts.
	public class ItemBag : MonoBehaviour
	{
		public enum ItemDropOption { PutInWorld, DestroyItem, DropAll, Nothing, DestroyIt = DestroyItem }

		[System.Serializable]
		public class ItemInBag
		{
			public Item item;
			public int stack = 1;
		}

		public List<ItemInBag> items = new List<ItemInBag>();
		public bool persistenceOn = true;

		public void DisablePersistence() { persistenceOn = false; }
		public ItemInBag GetItemInSlot(int slot) { return slot >= 0 && slot < items.Count ? items[slot] : null; }

		// Adds copies, filling stacks up to the item's maxStack.
		public void AddItem(Item item, int count = 1)
		{
			if (item == null) return;
			ItemInBag b = items.Find(x => x.item == item && x.stack < item.maxStack);
			for (; count > 0; count--)
			{
				if (b == null || b.stack >= item.maxStack) items.Add(b = new ItemInBag { item = item, stack = 0 });
				b.stack++;
			}
		}

		// Takes one copy (onlyOne, unless DropAll) or the whole stack out; PutInWorld and DropAll create them in front of the owner.
		public void RemoveItemFromBag(int slot, ItemDropOption opt, bool onlyOne)
		{
			ItemInBag b = GetItemInSlot(slot);
			if (b == null) return;
			int n = onlyOne && opt != ItemDropOption.DropAll ? 1 : b.stack;
			b.stack -= n;
			if (b.stack <= 0) items.RemoveAt(slot);
			if (opt == ItemDropOption.PutInWorld || opt == ItemDropOption.DropAll)
				for (int i = 0; i < n; i++) Item.CreateItem(b.item.prefabId, Item.ItemLocation.Ground, transform.position + transform.forward, Quaternion.identity);
		}

		public void RemoveItemFromBag(Item item, ItemDropOption opt, bool onlyOne)
		{
			int i = items.FindIndex(x => x.item == item || (x.item && item && x.item.prefabId == item.prefabId));
			if (i >= 0) RemoveItemFromBag(i, opt, onlyOne);
		}

		// Runs the item's "On Use Item" events with this bag's object as owner.
		public void UseItem(int slot)
		{
			ItemInBag b = GetItemInSlot(slot);
			if (b != null) EventHandler_Item.Run(b.item.blox, "On Use Item", new EventHandler_Item.Message { slot = slot, item = b.item, owner = gameObject });
		}
	}

	// Equipped items are objects on the child tagged "EquipSlot <slot name>"; equipping and unequipping run the
	// "On Equip Item" / "On UnEquip Item" events of this object's blox and the item's blox.
	public class EquipmentSlots : MonoBehaviour
	{
		[System.Serializable]
		public class EquippedItem
		{
			public int slot;
			public Item item;
		}

		public List<EquippedItem> items = new List<EquippedItem>();
		public bool persistenceOn = true;

		public void DisablePersistence() { persistenceOn = false; }
		public Item ItemInSlot(int slot) { EquippedItem e = items.Find(x => x.slot == slot); return e == null ? null : e.item; }
		public Item ItemInSlot(string slot) { return ItemInSlot(ItemsAsset.Instance.equipSlots.IndexOf(slot)); }
		public bool EquipItem(Item item, bool failSilent, ItemBag.ItemDropOption opt) { return item != null && EquipItem(item, item.equipSlot, failSilent, opt); }
		public bool EquipItem(Item item, string slot, bool failSilent, ItemBag.ItemDropOption opt) { return EquipItem(item, ItemsAsset.Instance.equipSlots.IndexOf(slot), failSilent, opt); }

		// Without the tagged child it fails, or with failSilent puts the item on this object; opt is for the item it replaces.
		public bool EquipItem(Item item, int slot, bool failSilent, ItemBag.ItemDropOption opt)
		{
			if (item == null || slot < 0 || slot >= ItemsAsset.Instance.equipSlots.Count) return false;
			Transform t = transform.GetFirstChildWithTag("EquipSlot " + ItemsAsset.Instance.equipSlots[slot]);
			if (t == null && !failSilent) return false;
			if (t == null) t = transform;
			UnEquipItem(slot, opt);
			Item it = Item.CreateItem(item.prefabId, Item.ItemLocation.Empty, t.position, t.rotation, t);
			if (it == null) return false;
			items.Add(new EquippedItem { slot = slot, item = it });
			StartCoroutine(TriggeEquipEvent(new EventHandler_Item.Message { slot = slot, item = it, owner = gameObject }));
			return true;
		}

		// The item goes back to the ItemBag on this object unless opt is Nothing; without a bag PutInWorld/DropAll leave it in the world.
		public void UnEquipItem(int slot, ItemBag.ItemDropOption opt)
		{
			EquippedItem e = items.Find(x => x.slot == slot);
			if (e == null) return;
			items.Remove(e);
			if (!e.item) return;
			Fire("On UnEquip Item", new EventHandler_Item.Message { slot = slot, item = e.item, owner = gameObject });
			ItemBag bag = GetComponent<ItemBag>();
			if (bag && opt != ItemBag.ItemDropOption.Nothing) bag.AddItem(ItemsAsset.Instance.GetDefinition(e.item.prefabId));
			else if (opt == ItemBag.ItemDropOption.PutInWorld || opt == ItemBag.ItemDropOption.DropAll)
			{
				e.item.transform.SetParent(null, true);
				return;
			}
			Item.Remove(e.item);
		}

		IEnumerator TriggeEquipEvent(EventHandler_Item.Message m)
		{
			yield return null;
			Fire("On Equip Item", m);
		}

		void Fire(string ident, EventHandler_Item.Message m)
		{
			EventHandler_Item.Run(GetComponent<plyBlox>(), ident, m);
			if (m.item) EventHandler_Item.Run(m.item.blox, ident, m);
		}
	}

	// Named tables of items to drop.
	public class LootAsset : ScriptableObject
	{
		[System.Serializable]
		public class LootTable
		{
			public string name;
			public List<Item> items = new List<Item>();
		}

		public List<LootTable> tables = new List<LootTable>();
		public static LootAsset Instance { get { return GameGlobal.Instance.Asset<LootAsset>(); } }

		// Creates the table's items on the ground at pos; false without such a table.
		public bool DropLoot(string table, Vector3 pos, GameObject subject)
		{
			LootTable t = tables.Find(x => x.name == table);
			if (t == null) return false;
			foreach (Item it in t.items) Item.CreateItem(it.prefabId, Item.ItemLocation.Ground, pos, Quaternion.identity);
			return true;
		}

		// Puts the table's items in the player's bag; false without such a table or bag.
		public bool DropLootToPlayerBag(string table, GameObject subject)
		{
			LootTable t = tables.Find(x => x.name == table);
			ItemBag bag = Player.Instance ? Player.Instance.GetComponent<ItemBag>() : null;
			if (t == null || bag == null) return false;
			foreach (Item it in t.items) bag.AddItem(it);
			return true;
		}
	}

	public static class TransformExtensions
	{
		// The first descendant (depth first) with this tag.
		public static Transform GetFirstChildWithTag(this Transform t, string tag)
		{
			foreach (Transform c in t)
			{
				if (c.CompareTag(tag)) return c;
				Transform r = c.GetFirstChildWithTag(tag);
				if (r != null) return r;
			}
			return null;
		}
	}
}
