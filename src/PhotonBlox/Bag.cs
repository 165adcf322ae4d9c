/*
 * Shows the player's item bag as a grid of slot objects in a panel and lets the player inspect,
 * use, equip or drop the selected entry. RefreshBag grows the grid to match the bag's item count
 * and redraws icons and stack counts. Clicking a slot records its index and fills the info panel.
 * UseFromBag and DropFromBag act on that index, then reset it to -1 and redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using plyGame;

namespace PhotonBlox
{
	public class Bag : MonoBehaviour
	{
		#region PUBLIC_VARS
		public GameObject panel;
		public GameObject slotPrefab;
		#endregion

		#region PRIVATE_VARS
		static Bag instance;
		/// <summary>
		/// This is the index of the chosen bag slot; -1 means nothing is selected, and Use and Drop
		/// then do nothing.
		/// </summary>
		int selectedBagSlot = -1;
		#endregion

		public static Bag Instance
		{
			get 
			{ 
				return instance; 
			}
		}

		void Awake()
		{
			instance = this;
		}

		public void Show (bool show)
		{
			this.panel.SetActive(show);
			if (show)
			{
				this.RefreshBag();
			}
		}

		public void RefreshBag ()
		{
			// A hidden panel is not redrawn; Show(true) redraws it on opening.
			if (!this.panel.activeSelf)
				return;

			// Clears the selection and the info panel before redrawing, so Use and Drop cannot act
			// on an index chosen before the redraw.
			OnBagSlotButton(-1);

			ItemBag bag = Player.Instance.gameObject.GetComponent<ItemBag>();
			Transform container = panel.transform.Find("ScrollView/Viewport/Content");

			//first create slot game objects
			if (container.childCount < bag.items.Count)
			{
				// Slot objects are only added, never removed: with 3 children and 5 items, two
				// slots named "Slot 3" and "Slot 4" are created.
				int newSlots = bag.items.Count - container.childCount;
				int existingSlots = container.childCount;
				for (int i = 0; i < newSlots; i++)
				{
					GameObject obj = GameObject.Instantiate(slotPrefab);
					obj.transform.SetParent(container, false);
					obj.name = "Slot " + (existingSlots + i);
					// Copied into a per-iteration local so each click listener keeps its own slot
					// index rather than the shared loop variable.
					int index = existingSlots + i;
					obj.GetComponent<Button>().onClick.AddListener(()=>{OnBagSlotButton(index);});
				}
			}
				
			//now reset all the slot icons
			for (int i = 0; i < container.childCount; i++)
			{
				Transform childTM = container.GetChild(i);
				ActionSlot slot = childTM.GetComponent<ActionSlot>();
				ItemBag.ItemInBag invItem = bag.GetItemInSlot(i);
				if (invItem == null)
				{
					slot.icon.gameObject.SetActive(false);
					slot.bindText.gameObject.SetActive(false);
					slot.icon.sprite = null;
					slot.bindText.text = String.Empty;
				}
				else
				{
					slot.icon.gameObject.SetActive(true);
					slot.icon.sprite = invItem.item.def.sprites[0];
					// Stack size text appears only for items that can stack beyond one.
					if (invItem.item.maxStack > 1)
					{
						slot.bindText.gameObject.SetActive(true);
						slot.bindText.text = invItem.stack.ToString();
					}
					else
					{
						slot.bindText.gameObject.SetActive(false);
					}
				}
			}
		}

		public void OnBagSlotButton (int slot)
		{
			selectedBagSlot = slot;
			Text nameText  = panel.transform.Find("Info Panel/Name").GetComponent<Text>();
			Text descText  = panel.transform.Find("Info Panel/Description").GetComponent<Text>();
			Transform useButton  = panel.transform.Find("Info Panel/UseButton");
			Transform dropButton = panel.transform.Find("Info Panel/DropButton");

			ItemBag.ItemInBag itemInBag = Player.Instance.gameObject.GetComponent<ItemBag>().GetItemInSlot(slot);
			if (itemInBag != null)
			{
				nameText.text = itemInBag.item.def.screenName;
				descText.text = itemInBag.item.def.description;
				useButton.gameObject.SetActive(true);
				dropButton.gameObject.SetActive(true);
				useButton.GetChild(0).GetComponent<Text>().text = (itemInBag.item.canEquip) ? "Equip" : "Use";
			}
			else
			{
				nameText.text = String.Empty;
				descText.text = String.Empty;
				useButton.gameObject.SetActive(false);
				dropButton.gameObject.SetActive(false);
			}
		}

		public void UseFromBag ()
		{
			if (selectedBagSlot >= 0)
			{
				ItemBag bag = Player.Instance.gameObject.GetComponent<ItemBag>();
				ItemBag.ItemInBag invItem = bag.GetItemInSlot(selectedBagSlot);
				if (invItem != null)
				{
					if (invItem.item.canEquip)
					{
						EquipmentSlots eqSlot = Player.Instance.gameObject.GetComponent<EquipmentSlots>();
						// Equippable items are equipped, then removed from the bag with the
						// DestroyItem option; other items go through the bag's own UseItem.
						eqSlot.EquipItem(invItem.item, false, ItemBag.ItemDropOption.PutInWorld);
						bag.RemoveItemFromBag(this.selectedBagSlot, ItemBag.ItemDropOption.DestroyItem, true);
					}
					else
					{
						bag.UseItem(this.selectedBagSlot);
					}
				}

				selectedBagSlot = -1;
				RefreshBag();
				// The character sheet is refreshed only when one exists, so its equipment slots
				// and stats reflect the change.
				if (CharacterSheet.Instance != null)
				{
					CharacterSheet.Instance.UpdateEquipSlots();
					CharacterSheet.Instance.UpdatePlayerStats();
				}
			}
		}

		public void DropFromBag ()
		{
			if (selectedBagSlot >= 0)
			{
				Player.Instance.gameObject.GetComponent<ItemBag>().RemoveItemFromBag(this.selectedBagSlot, ItemBag.ItemDropOption.PutInWorld, true);
				selectedBagSlot = -1;
				RefreshBag();
			}
		}
	}
}
