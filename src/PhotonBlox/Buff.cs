/*
 * Shows an icon for each buff skill the current character uses, where a buff is a skill whose
 * short name equals shortNameIdentifier. Icons are kept per skill name: a hidden one is
 * reactivated and restarted, and a new one is instantiated under root the first time that name
 * appears.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using plyGame;
using DG.Tweening;

namespace PhotonBlox
{
	public class Buff : MonoBehaviour
	{
		#region PUBLIC_VARS
		public GameObject itemPrefab;
		public Transform root;
		public string shortNameIdentifier = "Buff";
		#endregion

		Dictionary<string, BuffItem> usedItems = new Dictionary<string, BuffItem>();

		void Awake()
		{
			PhotonBloxUtils.CacheTarget(this.gameObject);
			PhotonCharacter.onCurrentCharacter.AddListener(this.SetPlayer);
		}

		void OnDestroy()
		{
			PhotonCharacter.onCurrentCharacter.RemoveListener(this.SetPlayer);
		}

		void SetPlayer ()
		{
			PhotonCharacter.Current.onUseSkill.AddListener(OnUseSkill);
		}

		void OnUseSkill (Skill skill)
		{
			if (!string.IsNullOrEmpty(skill.def.shortName))
			{
				if (skill.def.shortName == this.shortNameIdentifier)
				{
					Get(skill);
				}
			}
		}

		BuffItem Get (Skill skill)
		{
			BuffItem item = null;

			// Reactivating a hidden icon also resets its use count through BuffItem.OnEnable.
			if (usedItems.ContainsKey(skill.name))
			{
				item = usedItems[skill.name];
				if (!item.gameObject.activeInHierarchy)
				{
					item.gameObject.SetActive(true);
				}
			}

			if (item == null)
			{
				GameObject go = GameObject.Instantiate(this.itemPrefab, root, false);
				item = go.GetComponent<BuffItem>();

				if (!usedItems.ContainsKey(skill.name))
				{
					usedItems.Add(skill.name, item);
				}
			}

			item.Set(skill);

			return item;
		}
	}
}
