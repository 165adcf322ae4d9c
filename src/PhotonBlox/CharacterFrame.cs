/*
 * Fills a frame's name, level and attribute displays from a character and keeps them updated. In
 * Other mode the character comes from a HUD among the children or from this object, and is bound
 * once ready. Player mode binds the current character once ready. Target mode follows the current
 * character's target: it shows the frame on selection and hides and unbinds it on clear.
 * SetupActor subscribes to level-up, death and restore events, ClearActor removes them, and
 * visibility is set through the CanvasGroup alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace PhotonBlox
{
	public class CharacterFrame : MonoBehaviour
	{
		public enum Target
		{
			Player, Target, Other
		}

		#region PUBLIC_VARS
		public Target target;
		public PhotonCharacter character;
		public Text nameText;
		public Text levelText;
		public List<CharacterAttribute> attributes = new List<CharacterAttribute>();
		#endregion

		CanvasGroup group;
		PhotonCharacter targetOwner;
		/// <summary>
		/// Kept so OnDestroy can remove the same target listeners it added.
		/// </summary>
		UnityEngine.Events.UnityAction<plyGame.Targetable> onTargetSelectedAction, onTargetClearedAction;

		void Start()
		{
			if (this.levelText != null)
				this.levelText.text = "1";

			this.group = GetComponent<CanvasGroup>();

			// A HUD found among the children supplies its target's character, which replaces any
			// character set in the Inspector.
			FenleVik.CharacterHUD ch = GetComponentInChildren<FenleVik.CharacterHUD>();
			if (ch)
			{
				this.character = ch.target.GetComponentInChildren<PhotonCharacter>();
			}

			if (this.target == Target.Other && this.character == null)
			{
				this.character = GetComponent<PhotonCharacter>();
			}

			if (this.target == Target.Other)
			{
				if (this.group)
					this.group.alpha = 1;

				if (this.character)
				{
					// A character that is not yet ready is bound later through its onReady event.
					if (this.character.isReady)
					{
						SetupActor(this.character);
					}
					else
					{
						this.character.onReady.AddListener(SetupActor);
					}
				}
			}
			else
			{
				PhotonCharacter.onCurrentCharacter.AddListener(SetupPlayer);
			}
		}

		void SetupPlayer ()
		{
			if (this.target == Target.Other)
			{
				if (this.group)
					this.group.alpha = 1;
			}
			else if (this.target == Target.Player)
			{
				if (this.group)
					this.group.alpha = 1;
				
				if (PhotonCharacter.Current.isReady)
					SetupActor(PhotonCharacter.Current);
				else
					PhotonCharacter.Current.onReady.AddListener(SetupActor);
			}
			else
			{
				if (this.group)
					this.group.alpha = 0;
				
				targetOwner = PhotonCharacter.Current;
				// Targets without a PhotonCharacter are ignored, leaving the frame's visibility
				// unchanged.
				PhotonCharacter.Current.onTargetSelected.AddListener(onTargetSelectedAction = (plyGame.Targetable t)=>{
					PhotonCharacter ch = t.GetComponent<PhotonCharacter>();
					if (ch != null)
					{
						SetupActor(ch);
						
						if (this.group)
							this.group.alpha = 1;
					}
				});

				PhotonCharacter.Current.onTargetCleared.AddListener(onTargetClearedAction = (plyGame.Targetable t)=>{
					// The frame hides on any clear, even when the cleared target is not a
					// character.
					if (this.group)
						this.group.alpha = 0;
					
					PhotonCharacter ch = t.GetComponent<PhotonCharacter>();
					if (ch != null)
					{
						ClearActor(ch);
					}
				});
			}
		}

		void OnDestroy()
		{
			PhotonCharacter.onCurrentCharacter.RemoveListener(SetupPlayer);
			if (targetOwner != null)
			{
				targetOwner.onTargetSelected.RemoveListener(onTargetSelectedAction);
				targetOwner.onTargetCleared.RemoveListener(onTargetClearedAction);
			}
		}

		void OnLevelUp (int level)
		{
			for (int i = 0, cnt = this.attributes.Count;i < cnt;i++)
			{
				CharacterAttribute attrib = attributes[i];
				attrib.UpdateLevel(level);
			}

			if (this.levelText != null)
				this.levelText.text = level.ToString();
		}

		/// <summary>
		/// Runs on death and restore, re-reading the actor's current level and name.
		/// </summary>
		void CheckInfo (PhotonCharacter ch)
		{
			for (int i = 0, cnt = this.attributes.Count;i < cnt;i++)
			{
				CharacterAttribute attrib = attributes[i];
				attrib.UpdateLevel(ch.actor.actorClass.currLevel);
			}

			if (this.nameText != null)
				this.nameText.text = ch.actor.def.screenName;

			if (this.levelText != null)
				this.levelText.text = ch.actor.actorClass.currLevel.ToString();
		}

		void SetupActor (PhotonCharacter ch)
		{
			// These listeners stay on this character until ClearActor is called with it.
			ch.onLevelUp.AddListener(OnLevelUp);
			ch.onDeath.AddListener(CheckInfo);
			ch.onRestore.AddListener(CheckInfo);

			for (int i = 0, cnt = this.attributes.Count;i < cnt;i++)
			{
				CharacterAttribute attrib = attributes[i];
				attrib.Init(ch.actor);
			}

			if (this.nameText != null)
				this.nameText.text = ch.actor.def.screenName;

			if (this.levelText != null)
				this.levelText.text = ch.actor.actorClass.currLevel.ToString();
		}
		void ClearActor (PhotonCharacter ch)
		{
			ch.onLevelUp.RemoveListener(OnLevelUp);
			ch.onDeath.RemoveListener(CheckInfo);
			ch.onRestore.RemoveListener(CheckInfo);

			for (int i = 0, cnt = this.attributes.Count;i < cnt;i++)
			{
				CharacterAttribute attrib = attributes[i];
				attrib.Clear();
			}
		}
	}

}
