/*
 * Drives the player's character sheet panel. Showing the panel fills the equipment slot buttons
 * and the attribute rows. A slot button opens an info panel for the item in that slot, and
 * removing the item refreshes every view. Awake stores a static instance so other code can reach
 * the sheet. The slot opened last is kept in selectedEquipSlot, and RemoveItemFromEquipSlot acts
 * on that slot. The update methods do nothing while the panel is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using plyGame;
using plyCommon;

namespace PhotonBlox
{	
	public class CharacterSheet : MonoBehaviour
	{
		public GameObject panel;
		public GameObject attributePrefab;

		private static CharacterSheet instance;

		public static CharacterSheet Instance
		{
			get { return instance; }
		}
			
		/// <summary>
		/// The value -1 means no slot has been opened yet.
		/// </summary>
		private int selectedEquipSlot = -1;

		// Use this for initialization
		void Awake ()
		{
			instance = this;
		}

		public void Show(bool show)
		{
			// Closing the info panel first keeps an item from an earlier visit off the screen.
			CloseEquipInfo();
			panel.SetActive(show);
			if(show)
			{
				UpdateEquipSlots();
				UpdatePlayerStats();
			}
		}

		public void UpdateEquipSlots()
		{
			if(panel.activeSelf == false) return;


			Transform contents = panel.transform.Find("EquipSlots");
			GameObject player = Player.Instance.gameObject;
			EquipmentSlots equipSlots = player.GetComponent<EquipmentSlots>();

			// reset active flag and onclick
			for(int i=0;i<contents.childCount;i++)
			{
				// Every button loses its listeners and has its icon child hidden. Slots that are
				// now empty show nothing, and listeners do not pile up over repeated updates.
				Button b = contents.GetChild(i).GetComponent<Button>();
				if(b != null)
				{
					b.onClick.RemoveAllListeners();
					b.transform.GetChild(0).gameObject.SetActive(false);
				}
			}

			for(int i=0;i<equipSlots.items.Count;i++)
			{
				EquipmentSlots.EquippedItem item = equipSlots.items[i];

				if(item.slot < 0) continue; // slot not set to an equip place
				if(item.slot >= ItemsAsset.Instance.equipSlots.Count) continue; // out-of-range

				// Example: if item.slot is 2 and equipSlots[2] is "Head", the code looks for a
				// child tagged "EquipSlot Head".
				string slotName = ItemsAsset.Instance.equipSlots[item.slot];

				// equip slot tag must start with 'EquipSlot ' followed by the slot name
				slotName = "EquipSlot " + slotName;

				Transform slotTransform = contents.GetFirstChildWithTag(slotName);
				if(slotTransform == null)
				{
					continue; // slot as specified by asset is not found
				}

				// The listener captures this local copy of the slot index.
				int slot = item.slot;

				// add onclick
				slotTransform.GetComponent<Button>().onClick.AddListener (() => OnEquipSlotButton(slot));

				Image icon = slotTransform.GetChild(0).GetComponent<Image>();
				// Only the first sprite of the item's definition is used as the icon.
				icon.sprite = item.item.def.sprites[0];
				icon.gameObject.SetActive(true);				
			}
		}

		public void UpdatePlayerStats()
		{
			if(panel.activeSelf == false) return;			

			Transform contents = panel.transform.Find("Stats/ScrollView/Viewport/Content");

			for(int i=0; i<Player.Instance.actor.actorClass.attributes.Count; i++)
			{
				ActorAttribute attr = Player.Instance.actor.actorClass.attributes[i];

				// xp needs a special display that doesn't fit the pattern
				if(attr == Player.Instance.actor.actorClass.XP) continue;

				// try to find tranform in contents with id
				Transform aTrans = contents.Find(attr.id.ToString());

				// if not found, create it
				if(aTrans == null)
				{
					// New rows are named by attribute id, so the Find above reuses them on later
					// updates instead of creating duplicates.
					GameObject ag = Instantiate(attributePrefab);
					ag.name = attr.id.ToString();
					aTrans = ag.transform;
					aTrans.SetParent(contents, false);
				}

				// The row prefab must have the name Text as child 0 and the value Text as child 1.
				Text name = aTrans.GetChild(0).GetComponent<Text>();
				Text value = aTrans.GetChild(1).GetComponent<Text>();

				name.text = attr.def.screenName;
				value.text = attr.Value.ToString();
			}
		}

		public void OnEquipSlotButton(int slot)
		{
			if(slot < 0 || slot >= ItemsAsset.Instance.equipSlots.Count)
			{
				CloseEquipInfo();
				return;
			}

			selectedEquipSlot = slot;

			GameObject player = Player.Instance.gameObject;
			EquipmentSlots equipSlots = player.GetComponent<EquipmentSlots>();
			Item item = equipSlots.ItemInSlot(slot);

			if(item == null)
			{
				CloseEquipInfo();
				return;
			}

			Transform infoPanel = panel.transform.Find("Info Panel");
			infoPanel.gameObject.SetActive(true);

			Text title = infoPanel.Find("Name").GetComponent<Text>();
			Text desc = infoPanel.Find("Description").GetComponent<Text>();

			title.text = item.def.screenName;
			desc.text = item.def.description;

		}

		public void RemoveItemFromEquipSlot(bool drop)
		{
			EquipmentSlots equipSlots = Player.Instance.gameObject.GetComponent<EquipmentSlots>();
			// This removes the item from the slot last opened with OnEquipSlotButton. The sheet is
			// then refreshed, and the bag too when one exists.
			equipSlots.UnEquipItem(selectedEquipSlot, ItemBag.ItemDropOption.DropAll);
			CloseEquipInfo();
			UpdateEquipSlots();
			UpdatePlayerStats();
			if(Bag.Instance != null)
				Bag.Instance.RefreshBag();
		}

		public void CloseEquipInfo()
		{
			panel.transform.Find("Info Panel").gameObject.SetActive(false);
		}
	}
}
