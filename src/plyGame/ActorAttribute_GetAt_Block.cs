/*
 * Finds an Actor on the target GameObject, or on the owning blox's own object when no target is
 * wired in. It returns one descriptor string for the attribute at a given index in the Actor's
 * class attribute list, and identType picks which descriptor. When cacheTarget is on, the resolved
 * Actor is kept in a field between runs; Created forces this for the self case. Otherwise the
 * Actor is cleared at the end of each successful run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using plyCommon;
using plyBloxKit;

namespace plyGame
{
	[plyBlockAttribute ("Character", "Actor (plyRPG)", "Get Attribute at", blockType=BlockType.Value, Order=4, ShowName="Get Attribute", ReturnValueString="Return - String", ReturnValueType=typeof(String_Value), CustomStyle="plyBlox_VarYellowDark", Description="Returns the name of the attribute at the specific index in the list of attributes of an Actor. Best used in a Loop Block with the Attributes Count Block.")]
	/// <summary>
	/// Actor attribute get at block.
	/// </summary>
	public class ActorAttribute_GetAt_Block : String_Value {

		[plyBlockField ("of", ShowName=true, ShowValue=true, EmptyValueName="-self-", SubName="Target - GameObject", Description="Should be object that has an Actor component.")]
		public GameObject_Value target;
		[plyBlockField ("at", ShowName=true, ShowValue=true, EmptyValueName="-0-", SubName="Index - Integer", Description="Index into List of Attributes of the Actor. Remember that indices always start at 0 and run up to one less than the actual Count.")]
		public Int_Value idx;

		[plyBlockField("Cache target", Description="Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;

		[plyBlockField("Ident Type", ShowValue=true, CustomValueStyle="plyBlox_BoldLabel", Description="What kind of value to get from the attribute")]
		public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.ScreenName;

		public override void Created ()
		{
			GameGlobal.Create ();
			blockIsValid = true;
			// A self target cannot change, so caching is forced on.
			if(target == null) cacheTarget = true;
		}

		private Actor actor;

		public override BlockReturn Run (BlockReturn param)
		{
			// The lookup runs only when no Actor is held. With caching on, GetComponent runs once.
			if(actor == null) {
				GameObject t = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
				if(t != null) {
					actor = t.GetComponent<Actor>();
				}
				if(actor == null) {
					// Marking the block invalid records the failure, and the run also returns
					// Error.
					blockIsValid = false;
					Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor on it.");
					return BlockReturn.Error;
				}
			}
			// An unset index field means index 0.
			int i = idx == null ? 0 : idx.RunAndGetInt();

			// With 3 attributes, indices 0, 1 and 2 pass, while -1 and 3 are rejected.
			if(i < 0 || i >= actor.actorClass.attributes.Count) {
				Log(LogType.Error, "The given Index ["+i+"] is invalid, the Actor has ["+actor.actorClass.attributes.Count+"] attributes.");
				return BlockReturn.Error;
			}

			ActorAttribute at = actor.actorClass.attributes[i];
			if(at == null) {
				Log(LogType.Error, "The attribute was invalid");
				return BlockReturn.Error;
			}

			// If identType matches none of these four cases, value keeps what it held before.
			if(identType == plyGameObjectIdentifyingType.Id) {
				value = at.def.ident;
			}
			else if(identType == plyGameObjectIdentifyingType.ScreenName) {
				value = at.def.screenName;
			}
			else if(identType == plyGameObjectIdentifyingType.ShortName) {
				value = at.def.shortName;
			}
			else if(identType == plyGameObjectIdentifyingType.Meta) {
				value = at.def.meta;
			}

			// The error returns above skip this line. After a bad index or a null attribute, the
			// Actor stays held until a later successful run clears it.
			if(!cacheTarget) actor = null;

			return BlockReturn.Normal;
		}
	}
}
