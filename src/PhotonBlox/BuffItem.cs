/*
 * Shows one buff icon whose radial fill runs from empty to full over the skill's cooldown and then
 * hides the object; each Set call restarts the fill.
 */
using UnityEngine;
using UnityEngine.UI;

using plyGame;
using DG.Tweening;

namespace PhotonBlox
{
	public class BuffItem : MonoBehaviour
	{
		public Image icon;
		public Text counter;
		public Image cooldown;

		/// <summary>
		/// Counts Set calls since the object was last enabled.
		/// </summary>
		int count;

		public void OnEnable()
		{
			this.count = 0;
			if (this.counter)
				this.counter.text = string.Empty;
			this.cooldown.fillAmount = 0;
		}

		public void Set (Skill skill)
		{
			this.cooldown.DOKill();

			this.cooldown.fillAmount = 0;
			if (this.counter && this.count > 1)
				this.counter.text = this.count.ToString();

			this.cooldown.DOFillAmount(1, skill.cooldownTimeout).SetEase(Ease.Linear).OnComplete(()=>{
				this.gameObject.SetActive(false);
			});

			this.count++;
		}
	}
}
