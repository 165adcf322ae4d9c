/*
 * Keeps a row of on-screen slot buttons in step with the action slots of the current character's
 * controller. When the current character changes, SetPlayer subscribes to that character's skill
 * use, learn and unlearn events, clears the row, and starts a coroutine. At the end of the frame,
 * that coroutine fills the controller's slots with known skills and then builds or refreshes the
 * slot objects under root. A used skill is matched to its slot by screen name to start that slot's
 * cooldown display.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using plyGame;

namespace PhotonBlox
{

	public class ActionBar : MonoBehaviour
	{
		public enum Type
		{
			Dynamic
		,	Static
		}

		#region PUBLIC_VARS
		public GameObject slotPrefab;
		public Transform root;
		#endregion

		#region PRIVATE_VARS
		PhotonCharacter player;
		PlayerBaseController controller;
		/// <summary>
		/// Null or empty means no slot objects exist yet, so UpdateActionBar builds them; otherwise
		/// it reuses these by index.
		/// </summary>
		List<ActionSlot> slots;
		const string SLOT = "{0}. Slot";
		const string SKILL = "{0}. Skill [{1}]";
		const string ITEM = "{0}. Item [{1}]";

		const string ALPHA = "Alpha";
		const string NUMPAD = "Numpad";
		#endregion

		public bool equipKnownSkills = true;
		/// <summary>
		/// Skills whose short name equals either of these two values are never auto-equipped onto
		/// the bar.
		/// </summary>
		public string shortNameIgnore = "Ignore";
		public string shortNameBuff = "Buff";

		void Awake()
		{
			PhotonBloxUtils.CacheTarget(this.gameObject);
			PhotonCharacter.onCurrentCharacter.AddListener(this.SetPlayer);
		}

		void OnDestroy()
		{
			PhotonCharacter.onCurrentCharacter.RemoveListener(this.SetPlayer);
		}

		void OnLeftRoom ()
		{
			Reset ();
		}

		/// <summary>
		/// Destroys every child of root and drops the slot list, so the next UpdateActionBar call
		/// creates fresh slot objects instead of reusing old ones.
		/// </summary>
		void Reset ()
		{
			for (int i = 0, cnt = this.root.childCount;i < cnt;i++)
			{
				GameObject go = this.root.GetChild(i).gameObject;
				Destroy(go);
			}

			if (this.slots != null)
			{
				this.slots.Clear();
				this.slots = null;
			}
		}

		void SetPlayer()
		{
			this.player = PhotonCharacter.Current;
			this.controller = this.player.controller as PlayerBaseController;
			this.player.onUseSkill.AddListener(OnUseSkill);
			this.player.onLearnSkill.AddListener(OnUpdateSkill);
			this.player.onUnLearnSkill.AddListener(OnUpdateSkill);

			Reset();
			StartCoroutine(UpdatePlayerActionBar());
		}

		void OnUpdateSkill (Skill skill)
		{
			Reset();
			StartCoroutine(UpdatePlayerActionBar());
		}

		void OnUseSkill (Skill skill)
		{
			ActionSlot slot = this.GetSlot(skill.def.screenName);
			if (slot != null)
			{
				// Only a skill with a pending cooldown or execution time starts the slot
				// animation; with both at zero the slot is left as is.
				if (skill.cooldownTimeout > 0 || skill.executionTimeout > 0)
				{
					slot.Cooldown(skill);
				}
			}
		}

		IEnumerator UpdatePlayerActionBar ()
		{
			yield return new WaitForEndOfFrame();
			
			// The next free controller slot advances only when a skill is equipped, so skipped
			// skills leave no gaps. With 4 slots and known skills A, a Buff, C, D, E and F, the
			// result is A→0, C→1, D→2 and E→3, and F finds no room.
			int slot = 0;
			if (this.equipKnownSkills)
			{
				for (int i = 0, cnt = this.player.actor.knownSkills.Count;i < cnt;i++)
				{
					if (slot < this.controller.actionSlotCount)
					{
						Skill skill = this.player.actor.knownSkills[i];
						
						if (!string.IsNullOrEmpty(skill.def.shortName))
						{
							if (skill.def.shortName == this.shortNameIgnore || skill.def.shortName == this.shortNameBuff)
                                continue;
						}

						this.controller.actionSlots.EquipSkill(slot, skill.id);
						slot++;
					}
				}
			}

			this.UpdateActionBar();
		}

		public void UpdateActionBar ()
		{
			if (this.slots == null || this.slots.Count == 0)
			{
				for (int i = 0, cnt = this.root.childCount;i < cnt;i++)
				{
					GameObject go = this.root.GetChild(i).gameObject;
					Destroy(go);
				}

				this.slots = new List<ActionSlot>();
				for (int i = 0, cnt = this.controller.actionSlotCount;i < cnt;i++)
				{
					ActionSlot slot = null;

					GameObject go = GameObject.Instantiate(this.slotPrefab, this.root, false);
					slot = go.GetComponent<ActionSlot>();
					this.slots.Add(slot);

					slot.controller = this.controller;
					slot.id = i;
					this.SetupSlot(slot);
				}
			}
			else
			{
				// The existing list is indexed up to actionSlotCount, so it must still hold at
				// least that many slots from the earlier build.
				for (int i = 0, cnt = this.controller.actionSlotCount;i < cnt;i++)
				{
					ActionSlot slot = this.slots[i];

					slot.controller = this.controller;
					slot.id = i;
					this.SetupSlot(slot);
				}
			}
		}

		/// <summary>
		/// Returns the first slot whose screen name begins with the given name, ignoring case, or
		/// null. For example, "fire" matches a slot showing "Fireball", while empty slots carry an
		/// empty screen name.
		/// </summary>
		ActionSlot GetSlot (string screenName)
		{
			if (this.slots == null)
				return null;

			for (int i = 0, cnt = this.slots.Count;i < cnt;i++)
			{
				if (this.slots[i].screenName.StartsWith(screenName, StringComparison.InvariantCultureIgnoreCase))
				{
					return this.slots[i];
				}
			}

			return null;
		}

		void SetupSlot(ActionSlot slot)
		{
			int id = slot.id;
			slot.gameObject.name = string.Format(SLOT, id);

			ActionSlots.SlotType type = this.controller.actionSlots.EquippedType(id);
			if (type == ActionSlots.SlotType.Skill)
			{
				Skill skill = this.controller.actionSlots.GetEquippedNfo(id) as Skill;
				if (skill != null)
				{
					// slot.name is the GameObject's name, so this replaces the plain label set
					// above, e.g. "2. Skill [Fireball]".
					slot.name = string.Format(SKILL, id, skill.def.screenName);
					slot.screenName = skill.def.screenName;

					slot.icon.sprite = skill.def.sprites[0];
					slot.icon.gameObject.SetActive(slot.icon.sprite != null);
				}
			}
			else if (type == ActionSlots.SlotType.Item)
			{
				Item item = this.controller.actionSlots.GetEquippedNfo(id) as Item;
				if (item != null)
				{
					slot.name = string.Format(ITEM, id, item.def.screenName);
					slot.screenName = item.def.screenName;

					slot.icon.sprite = item.def.sprites[0];
					slot.icon.gameObject.SetActive(slot.icon.sprite != null);
				}
			}
			else if (type == ActionSlots.SlotType.Empty)
			{
				slot.screenName = string.Empty;

				slot.icon.sprite = null;
				slot.icon.gameObject.SetActive(false);
			}

			if (slot.bindText != null)
				slot.bindText.gameObject.SetActive(false);
		}
	}
}
