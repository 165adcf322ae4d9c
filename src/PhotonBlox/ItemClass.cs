/*
 * Applies an item's attribute bonuses and skills to the actor that equips it, and removes them
 * again when it is unequipped. The component listens on the sibling plyBlox from Start to
 * OnDestroy and reacts to the "On Equip Item" and "On UnEquip Item" events, reading the item and
 * owner from the event's temp variables. Each attribute's amount is taken from its own GetValue
 * for the current level, which is always clamped to the range 1 to maxLevel. The lastItem field is
 * shared between the equip and unequip paths so that repeated equip events for one item apply its
 * stats only once.
 */
using System.Collections.Generic;
using plyGame;
using UnityEngine;
using plyCommon;

namespace PhotonBlox
{
	[RequireComponent(typeof(Item))]
	public class ItemClass : MonoBehaviour
	{
		private PhotonView mView;
		private plyBloxKit.plyBlox mBlox;
		private Item mItem;
		private const string ON_EQUIP_EVENT		= "On Equip Item";
		private const string ON_UNEQUIP_EVENT	= "On UnEquip Item";
		private const string ITEM 				= "item";
		private const string OWNER 				= "owner";
		
		private const string ACTOR_CLASS		= "ActorClass: ";

		private const string LEVEL_CHANGE		= "OnLevelChanged";

		private Item lastItem;

		public bool updateConsumable 	= true;
		
		public int 			startLevel		= 1;
		public int 			maxLevel 		= 50;
		public int 			maxXP 			= 100;
		public plyCurve	xpCurve 		= new plyCurve(50, 0, 100);
		
		private int _currLevel				= 1;
		/// <summary>
		/// The setter clamps to 1..maxLevel, so setting 0 stores 1 and setting 70 with maxLevel 50
		/// stores 50.
		/// </summary>
		public int currLevel
		{
			get { return _currLevel; }
			set 
			{ 
				_currLevel = value;
				if(_currLevel < 1) _currLevel = 1;
				if(_currLevel > maxLevel) _currLevel = maxLevel;
			}
		}

		public plyBloxKit.plyBlox plyBlox
		{
			get 
			{ 
				if(mBlox == null) mBlox = GetComponent<plyBloxKit.plyBlox>(); 
				return mBlox; 
			}
		}
		
		public Item item
		{
			get 
			{ 
				if(mItem == null) mItem = GetComponent<Item>();
				return mItem;
			}
		}
		
		public PhotonView photonView
		{
			get 
			{ 
				if(mView == null) mView = PhotonView.Get(gameObject);
				return mView;
			}
		}
		
		/// <summary>
		/// True when the object has no PhotonView or the local client owns it.
		/// </summary>
		private bool canEquip
		{
			get { return photonView == null || photonView.isMine; }
		}
		
		public List<ItemAttribute> 	attributes 		= new List<ItemAttribute>();
		public List<ItemSkill>		skills 			= new List<ItemSkill>();
		
		protected void Start() 
		{
			plyBlox.onBloxEvent.AddListener(OnBloxEvent);
		}
		
		void OnDestroy()
		{
			plyBlox.onBloxEvent.RemoveListener(OnBloxEvent);    
		}
		
		void OnBloxEvent(plyBloxKit.plyEvent ev)
		{
			if(ev.name == ON_EQUIP_EVENT)
			{
				var equippedItem 	= ev.GetTempVarValue(ITEM) as Item;
				var equipOwner		= ev.GetTempVarValue(OWNER) as GameObject;
				
				// A repeated equip event for the item already recorded does nothing, so bonuses do
				// not stack; unequipping that item clears lastItem, so a later re-equip applies
				// them again.
				if(equippedItem != lastItem)
				{
					lastItem = equippedItem; 
					ChangeStats(equippedItem, equipOwner, true);
				}
            }
			
			if(ev.name == ON_UNEQUIP_EVENT)
			{
				var equippedItem 	= ev.GetTempVarValue(ITEM) as Item;
				var equipOwner		= ev.GetTempVarValue(OWNER) as GameObject;
				// Unequip always subtracts, whether or not this item was recorded in lastItem.
				ChangeStats(equippedItem, equipOwner, false);
				if(equippedItem == lastItem) lastItem = null;
			}
		}
		
		/// <summary>
		/// add true applies each attribute and skill, and false reverses it with the same call
		/// negated. The amount removed is whatever GetValue returns at unequip time, so it matches
		/// the amount added only if currLevel has not changed in between.
		/// </summary>
		private void ChangeStats(Item item, GameObject owner, bool add)
		{
			var ac		= owner.GetComponent<Actor>();
			var charCTRL		= owner.GetComponent<PlayerBaseController>();
			
			for (int i = 0, iMax = attributes.Count; i < iMax; ++i)
			{
				var attribute = attributes[i];
				
				var actorAttr = ac.actorClass.GetAttribute(new UniqueID(attribute.id));
				var value = attribute.GetValue(currLevel, maxLevel);
				
				// Only these three value types change the actor attribute; any other type only
				// reaches the consumable refresh below.
				if(attribute.valueType == ActorAttribute.ValueType.ConsumableCurr)
				{
					if(add)
						actorAttr.SetConsumableValue(actorAttr.ConsumableValue + value);
					else
						actorAttr.SetConsumableValue(actorAttr.ConsumableValue - value);
				}	
				else if(attribute.valueType == ActorAttribute.ValueType.BaseValue)
				{	
					if(add)
						actorAttr.ChangeBaseValueBy(value);
					else
						actorAttr.ChangeBaseValueBy(-value);
				}
                else if (attribute.valueType == ActorAttribute.ValueType.SimpleBonus)
				{
					
					if(add)
						actorAttr.ChangeSimpleBonus(value);
					else
						actorAttr.ChangeSimpleBonus(-value);
				}
				
				// Runs after every attribute when enabled and sets the consumable to the
				// attribute's full Value, which replaces the ConsumableCurr adjustment just made
				// above.
				if(updateConsumable)
				    actorAttr.SetConsumableValue(actorAttr.Value);
			}

            // Each item skill is learned on add and optionally placed in its action slot; on
            // removal it is unlearned and that slot is cleared.
            for (int i2 = 0, iMax = skills.Count; i2 < iMax; ++i2)
            {
                var skill = skills[i2];
                var skillID = new UniqueID(skill.skillId);

                if (add)
                {
                    ac.LearnSkill(skillID, true, true);
                    if (skill.useSlot)
                        charCTRL.actionSlots.EquipSkill(skill.slot , skillID);
                }
                else
                {
                    ac.UnlearnSkill(skillID);
                    if (skill.useSlot)
                        charCTRL.actionSlots.ClearSlot(skill.slot);
                }
            }
                
		}    
		
		/// <summary>
		/// Linear search that returns the first attribute with a matching id, or null if none
		/// matches.
		/// </summary>
		public ItemAttribute GetAttribute(string id)
		{
			for (int i = 0, iMax = attributes.Count; i < iMax; ++i)
			{
				var attribute = attributes[i];
				if(attribute.id == id) return attribute;
			}
			
			return null;
		}
			
		/// <summary>
		/// Converts an XP amount to a level through the curve's X value plus one, then applies the
		/// same 1..maxLevel clamp as the setter.
		/// </summary>
		private void OnXPChange(object sender, object[] args)
		{
			float xpVal 		= (float)args[0];
			
			_currLevel 			= xpCurve.GetXValue(xpVal) + 1;
			
			if(_currLevel < 1) _currLevel = 1;
			if(_currLevel > maxLevel) _currLevel = maxLevel;
		} 
	}
}
