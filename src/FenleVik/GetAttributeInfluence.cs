/*
 * Block that reads the lastInfluence value of a named attribute on an Actor's class. Created makes
 * sure the game globals exist and turns caching on for an empty target. Run calls GetAttribute
 * only while no attribute is held. GetAttribute resolves the target object, its Actor component
 * and the attribute by name and identifying type. Failures are signalled through blockIsValid,
 * which Run resets before each lookup and checks afterwards so that it can return an error.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace FenleVik
{
    [plyBlockAttribute("LorvaLin", "plyGame", "Get Attribute Influence", BlockType.BlockCode, 
		ShowName = "Get Influence", 
		ReturnValueString = "Return Any Value", 
		ReturnValueType = typeof(GameObject_Value), 
		Description = "Returns the Attribute's for the target Actor object.")]
    public class GetAttributeInfluence : GameObject_Value
    {
		[plyBlockField("from", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject",
			Description = "Should be object that has Actor component.")]
        public GameObject_Value target;

        [plyBlockField("Cache target",
            Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
        public bool cacheTarget;

        [plyBlockField("of Attribute", ShowValue = true, CustomValueStyle = "plyBlox_BoldLabel")]
		public string attribName = string.Empty;
        [plyBlockField("Ident Type",
            Description = "What kind of value did you enter in the previous field to identify the Attribute by?")]
        public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.screenName;

		/// <summary>
		/// Resolved attribute. While it is non-null, Run skips the lookup entirely, so changes to
		/// the target or name are not seen until it is cleared.
		/// </summary>
		ActorAttribute attrib;

        public override void Created()
        {
            GameGlobal.Create();
            blockIsValid = true;
            if (target == null)
            {
                cacheTarget = true;
            }
        }

        /// <summary>
        /// Sets attrib on success. On any failure it logs, sets blockIsValid to false and leaves
        /// attrib null, because it has no return value to report through.
        /// </summary>
        void GetAttribute()
        {
            Actor a = null;
            // If obj is null, the block is marked invalid and the lookup stops.
            GameObject obj = (target == null) ? owningBlox.gameObject : target.RunAndGetGameObject();
            if (obj != null)
            {
                a = obj.GetComponent<Actor>();
                if (a == null)
                {
                    blockIsValid = false;
                    Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor component on it.");
                    return;
                }
            }
            else
            {
                blockIsValid = false;
                Log(LogType.Error, "The Target is invalid. No object was found.");
                return;
            }

			// attribName is matched according to identType, which defaults to the screen name.
			attrib = a.actorClass.GetAttribute(attribName, identType);
            if (attrib == null)
            {
                blockIsValid = false;
                Log(LogType.Error, "The Attribute [" + attribName + "] could not be found on the Actor [" + a.ObjectPrettyName() + "]");
                return;
            }
        }

        public override BlockReturn Run(BlockReturn param)
        {
            if (attrib == null)
            {
                blockIsValid = true;
                GetAttribute();
                // After a failed lookup, the next run with attrib still null resets blockIsValid
                // and retries the lookup.
                if (!blockIsValid)
                {
                    return BlockReturn.Error;
                }
            }

			value = attrib.lastInfluence;
			// Writes to the console on every run, in addition to the block's own Log calls.
			Debug.Log("attrib "+attrib+" / "+value);
            // With cacheTarget false the attribute is dropped, so the next run repeats the whole
            // lookup. An empty target forces cacheTarget on in Created.
            if (!cacheTarget)
            {
                attrib = null;
            }
			return BlockReturn.OK;
        }
    }
}
