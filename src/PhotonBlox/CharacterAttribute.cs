/*
 * Binds one attribute of an Actor to an optional Slider, Text and tinted Graphic and to two
 * UnityEvents. Init picks the XP attribute when name equals the XP definition's screen name and
 * otherwise looks the attribute up by name, then tints, draws once and subscribes OnChange; Clear
 * undoes the subscription and drops all event listeners. Every later change arrives through
 * OnChange, which raises the events before redrawing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using plyGame;
using plyCommon;
using plyBloxKit;
using DG.Tweening;
using UnityEngine.Events;

namespace PhotonBlox{
	[Serializable]
	public class CharacterAttribute{
		[Serializable]
		public class AttributeEvent : UnityEvent<plyGame.ActorAttribute>{};

		public int index = -1;
		public string name = "Undefined";
		public Slider slider;
		public Text text;
		public bool useTween = true;
		public float tweenSpeed = 0.1f;
		public string format = "{0} / {1}";
		public string isMaxLevel = "Max";
		public Graphic colorGraphic;

		public AttributeEvent onAttributeChange = new AttributeEvent();
		public AttributeEvent onAttributeWentDown = new AttributeEvent();

		/// <summary>
		/// Set in Init; switches Update between level-progress display and consumable/total
		/// display.
		/// </summary>
		private bool isXP;

		private plyGame.Actor actor;
		private plyGame.ActorAttribute attribute;

		private int level;
		private int prevLevel;

		private const string PC = "PlayerColor";
		private const string C = "Color";

		public void Init(plyGame.Actor actor){
			this.actor = actor;
			isXP = name == actor.actorClass.XP.def.screenName;
			if(isXP){
				attribute = actor.actorClass.XP;
			}
			else{
				attribute = actor.actorClass.GetAttribute(name, plyGame.plyGameObjectIdentifyingType.name);
			}
			UpdateColor();
			Update(attribute);
			// Subscribed after the first draw so the UI is filled even if no change ever fires.
			attribute.RegisterChangeListener(OnChange);
		}

		public void Clear(){
			onAttributeChange.RemoveAllListeners();
			onAttributeWentDown.RemoveAllListeners();
			if(attribute != null){
				attribute.RemoveChangeListener(OnChange);
				attribute = null;
			}
			actor = null;
		}

		public override string ToString(){
			return name;
		}

		public void UpdateLevel(int level){
			this.level = level;
			attribute.LevelChanged(level);
			Update(attribute);
		}

		private void Update(ActorAttribute at){
			if(slider){
				if(isXP){
					float value = 1;
					int level = Mathf.Max(this.level, actor.actorClass.currLevel);
					// At maxLevel the fill stays 1; otherwise it is the fraction of the way from
					// this level's XP to the next, e.g. LevelToXP 200 and 500 with Value 350 give
					// 0.5.
					if(level != actor.actorClass.maxLevel){
						float prevLevelXP = actor.actorClass.LevelToXP(level);
						float nextLevelXP = actor.actorClass.LevelToXP(level + 1);
						value = (at.Value - prevLevelXP) / (nextLevelXP - prevLevelXP);
					}
					if(useTween){
						slider.DOValue(value, tweenSpeed).SetEase(Ease.Linear);
					}
					else{
						slider.value = value;
					}
				}
				else{
					if(useTween){
						// Fill is ConsumableValue over Value, so 30 of 120 gives 0.25; the tween
						// moves the slider there linearly over tweenSpeed seconds.
						slider.DOValue(at.ConsumableValue / at.Value, tweenSpeed).SetEase(Ease.Linear);
					}
					else{
						slider.value = at.ConsumableValue / at.Value;
					}
				}
			}
			if(text){
				if(isXP){
					int level = Mathf.Max(this.level, actor.actorClass.currLevel);
					// The max-level label is shown only when isMaxLevel is non-empty; otherwise
					// the text shows current XP against the XP needed for the next level.
					if(level == actor.actorClass.maxLevel && !string.IsNullOrEmpty(isMaxLevel)){
						text.text = isMaxLevel;
					}
					else{
						int xpLeft = actor.actorClass.LevelToXP(level+1);
						text.text = string.Format(format,at.Value, xpLeft);
					}
				}
				else{
					text.text = string.Format(format,at.ConsumableValue, at.Value);
				}
			}
		}

		/// <summary>
		/// Reads the colour from a global blox variable: PlayerColor for the local character's own
		/// actor, otherwise a status string with Color appended; a missing variable only logs a
		/// warning.
		/// </summary>
		private void UpdateColor(){
			if(colorGraphic == null){
				return;
			}
			if(PhotonCharacter.Current != null){
				if(PhotonCharacter.Current.actor == actor){
					if(GameGlobal.BloxGlobal.VariableDefined(PC)){
						colorGraphic.color = (Color)GameGlobal.BloxGlobal.GetVarValue(PC);
					}
					else{
						Debug.LogWarning("You need to set a Global value named PlayerColor in order to tint this graphic", colorGraphic);
					}
				}
				else{
					string uiColor = actor.HighestStatusToTarget(PhotonCharacter.Current.actor) + C;
					if(GameGlobal.BloxGlobal.VariableDefined(uiColor)){
						colorGraphic.color = (Color)GameGlobal.BloxGlobal.GetVarValue(uiColor);
					}
					else{
						Debug.LogWarningFormat(colorGraphic, "You need to set a Global value named {0} in order to tint this graphic", uiColor);
					}
				}
			}
			else{
				string uiColor = actor.statusTowardsPlayer + C;
				if(GameGlobal.BloxGlobal.VariableDefined(uiColor)){
					colorGraphic.color = (Color)GameGlobal.BloxGlobal.GetVarValue(uiColor);
				}
				else{
					Debug.LogWarningFormat(colorGraphic, "You need to set a Global value named {0} in order to tint this graphic", uiColor);
				}
			}
		}

		void OnChange(object sender, object[] args){
			plyGame.ActorAttribute at = sender as plyGame.ActorAttribute;
			if(onAttributeChange != null){
				onAttributeChange.Invoke(at);
			}
			// lastConsumableValue lets a drop be told apart from a rise, so onAttributeWentDown
			// fires only on decreases, after onAttributeChange.
			if(at.ConsumableValue < at.lastConsumableValue && onAttributeWentDown != null){
				onAttributeWentDown.Invoke(at);
			}
			Update(at);
		}
	}
}
