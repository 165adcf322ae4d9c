/*
 * Writes a number into one attribute of an Actor. GetAttribute resolves the Actor from the target
 * or the owning object, evaluates the attribute name, and looks it up by identType. Run calls
 * GetAttribute only when no attribute is held, then writes the value as a base value, a consumable
 * value or a simple bonus, depending on valueType. With caching on, the found attribute is reused,
 * so the name input is evaluated only on the first run.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;

namespace plyGame
{
	#pragma warning disable 0168
	
	[plyBlockAttribute("Character", "Actor (plyRPG)", "Set Attribute (2)", blockType=BlockType.Command, Order=4,
	                   ShowName="Set Attribute",
	                   Description="Alternative Block with different way of entering Attribute name.")]
	/// <summary>
	/// Block to set an actor's attribute.
	/// </summary>
	public class ActorAttribute_Set2_Block : plyBlock
	{
		[plyBlockField("Value Type", ShowValue=true)]
		public ActorAttribute.ValueType valueType;
		[plyBlockField("Attribute", ShowValue=true, DefaultObject=typeof(String_Value))]
		public String_Value attribName;

		[plyBlockField("of", ShowName=true, ShowValue=true, EmptyValueName="-self-", SubName="Target - GameObject")]
		public GameObject_Value target;

		[plyBlockField("Cache target")]
		public bool cacheTarget;
		
		[plyBlockField("Ident type")]
		public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.ScreenName;
		
		[plyBlockField("to", ShowName=true, ShowValue=true, DefaultObject=typeof(Float_Value), SubName="Value - Float")]
		public Float_Value val;

		[plyBlockField("with influence", ShowName=true, ShowValue=true, EmptyValueName="-none-", SubName="Influence - GameObject")]
		public GameObject_Value influence;
		
		public override void Created ()
		{
			GameGlobal.Create ();
			
			blockIsValid = true;
			
			// A self target cannot change, so caching is forced on.
			if(target == null) cacheTarget = true;
			
			if(attribName == null) {
				Log(LogType.Error, "Attribute name must be specified");
				blockIsValid = false;
			}
		}
		
		private ActorAttribute attrib;

		private void GetAttribute()
		{
			Actor actor = null;

			GameObject t = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
			if(t != null) {
				actor = t.GetComponent<Actor>();
			}
			if(actor == null) {
				blockIsValid = false;
				Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor component on it.");
				return;
			}
		
			// This local hides the field of the same name, which is why the input is reached
			// through this.
			string attribName = this.attribName.RunAndGetString();
			attrib = actor.actorClass.GetAttribute(attribName, identType);
			if(attrib == null) {
				blockIsValid = false;
				Log(LogType.Error, "The Attribute ["+attribName+"] could not be found on the Actor ["+actor.def.screenName+"]");
				return;
			}
		}
		
		public override BlockReturn Run (BlockReturn param)
		{
			if(attrib == null) {
				GetAttribute();
				// GetAttribute reports failure only through blockIsValid, so the flag is checked
				// right after the call.
				if(!blockIsValid) return BlockReturn.Error;
			}

			if(valueType == ActorAttribute.ValueType.Base) {
				// The float is truncated toward zero: 2.9 becomes 2, and -2.9 becomes -2. The
				// Modifier branch below does the same.
				attrib.SetBaseValue((int)val.RunAndGetFloat());
			}
			else if(valueType == ActorAttribute.ValueType.Consumable) {
				// Only the consumable path keeps the fractional part. It also passes the influence
				// object, or null when that field is empty.
				attrib.SetConsumableValue(val.RunAndGetFloat(), influence == null ? null : influence.RunAndGetGameObject());
			}
			else if(valueType == ActorAttribute.ValueType.Modifier) {
				attrib.SetSimpleBonus((int)val.RunAndGetFloat());
			}

			// Without caching, the attribute is dropped. The next run then resolves the Actor and
			// evaluates the name again.
			if(!cacheTarget) attrib = null;
			
			return BlockReturn.Normal;
		}
	}
}
