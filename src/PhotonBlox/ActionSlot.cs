/*
 * Drives one action bar button: a click, or a press in executeOnHold mode, triggers the
 * controller's action slot at index id. Cooldown starts a coroutine that fades the icon to
 * executionAlpha for the skill's execution time. It then shows a countdown text and a draining
 * radial fill for the cooldown, and finally restores the icon and re-enables the button. The
 * pointer flags let a held press fire again as soon as the cooldown ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using plyGame;
using DG.Tweening;

namespace PhotonBlox
{
	[RequireComponent(typeof(Button))]
	public class ActionSlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, 
	IPointerEnterHandler, IPointerExitHandler

	{
		#region PUBLIC_VARS
		[HideInInspector]
		public int id;
		[HideInInspector]
		public PlayerBaseController controller;
		[HideInInspector]
		public string screenName;
		#endregion

		public bool executeOnHold;
		public float executionAlpha = 0.5f;
		public Image icon;
		public Image cooldown;
		public Text cooldownText;
		public Text bindText;

		/// <summary>
		/// The countdown tween is kept here so OnDisable can kill it.
		/// </summary>
		Tween dc;
		Button button;
		bool pointerInside;
		bool pointerPressed;
		const string CERO = "0";
		ActionSlotHandler eventHandler;

		void Awake()
		{
			if (this.button == null)
			{
				this.button = GetComponent<Button>();
			}

			if (this.cooldownText != null)
			{
				this.cooldownText.text = string.Empty;
				this.cooldownText.gameObject.SetActive(false);
			}
		}

		void Start()
		{
			this.eventHandler = GetComponent<ActionSlotHandler>();
		}

		void OnEnable()
		{
			this.button.onClick.AddListener(this.ExecuteAction);
		}

		void OnDisable()
		{
			this.button.onClick.RemoveListener(this.ExecuteAction);
			// Tweens whose target is the GameObject, the fill image or the icon are killed without
			// completing, so their OnComplete hide steps do not run.
			DOTween.Kill(this.gameObject, false);
			DOTween.Kill(this.cooldown, false);
			if (this.dc != null)
				this.dc.Kill(false);
			// A cooldown coroutine stopped by deactivation never finishes, so the slot is returned to its ready look.
			DOTween.Kill(this.icon, false);
			Color iconColor = this.icon.color;
			iconColor.a = 1;
			this.icon.color = iconColor;
			this.button.interactable = true;
			if (this.cooldownText != null)
			{
				DOTween.Kill(this.cooldownText, false);
				this.cooldownText.text = string.Empty;
			}
			if (this.cooldown != null)
				this.cooldown.fillAmount = 0;
		}

		void ExecuteAction ()
		{
			this.controller.actionSlots.TriggerSlot(this.id);
		}

		public void Cooldown(Skill skill)
		{
			StartCoroutine(this.CheckSkill(skill));
		}

		IEnumerator CheckSkill (Skill skill)
		{
			this.icon.DOFade(executionAlpha, 0.1f);
			// In hold mode the button stays interactable during the cooldown; otherwise clicks are
			// blocked until it ends.
			this.button.interactable = this.executeOnHold;
			yield return new WaitForSeconds(skill.executionTimeout);

			if (this.gameObject != null)
			{
				if (this.cooldownText != null)
				{
					this.cooldownText.gameObject.SetActive(true);

					this.cooldownText.DOFade(1, 0.1f);

					float timer = skill.cooldownTimeout;
					// The countdown step is 0.1 s for cooldowns of one second or less and 1 s
					// otherwise; a 5 s cooldown steps by 1 with (int)5 = 5 loops.
					float countDown = (timer <= 1) ? 0.1f : 1;
					this.cooldownText.text = timer.ToString();

					// The third argument makes the delayed call run on unscaled time.
					this.dc = DOVirtual.DelayedCall(countDown, delegate() {
						timer -= countDown;
						this.cooldownText.text = timer.ToString();
					}, true).SetEase(Ease.Linear).SetLoops((int)timer).OnComplete(()=>{
						this.cooldownText.text = CERO;
						this.cooldownText.DOFade(0, 0.1f).OnComplete(()=>{
							this.cooldownText.gameObject.SetActive(false);
						});
					});
				}
				if (this.cooldown != null)
				{
					this.cooldown.gameObject.SetActive(true);
					this.cooldown.fillAmount = 1;
					this.cooldown.DOFillAmount(0, skill.cooldownTimeout).SetEase(Ease.Linear).OnComplete(()=>{
						this.cooldown.gameObject.SetActive(false);
					});
				}
				// The coroutine also waits out the whole cooldown, so ready handling follows once
				// that time has passed.
				yield return new WaitForSeconds(skill.cooldownTimeout);

				if (this.eventHandler != null)
				{
					this.eventHandler.ActionSlotReady();
				}

				// A press still held inside the slot fires again at once in hold mode.
				if (this.executeOnHold && pointerPressed && pointerInside)
				{
					ExecuteAction();
				}
				this.button.interactable = true;
				this.icon.DOFade(1, 0.1f);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			this.pointerPressed = true;

			// In hold mode the press itself triggers the slot, without waiting for the click on
			// release.
			if (this.executeOnHold && pointerPressed && pointerInside)
			{
				ExecuteAction();
			}
		}
		public void OnPointerUp(PointerEventData eventData)
		{
			this.pointerPressed = false;
		}
		public void OnPointerEnter(PointerEventData eventData)
		{
			this.pointerInside = true;
		}
		public void OnPointerExit(PointerEventData eventData)
		{
			this.pointerInside = false;
		}
	}
}
