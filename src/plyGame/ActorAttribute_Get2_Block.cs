/*
 * Provides a plyBlox data block that reads an actor attribute's consumable, base or bonus value as
 * a float, naming the attribute through a string value block matched by identType. Like the change
 * block, it resolves the attribute lazily in Run through GetAttribute. The reference is kept only
 * when caching is on, which Created forces for a self target.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;
using plyCommon;

namespace plyGame
{
    [plyBlockAttribute("Character", "Actor (plyRPG)", "Get Attribute (2)", BlockType.DATA,
    Order = 4, ShowName = "Get Attribute", ReturnValueString = "Return - Float", ReturnValueType = typeof(Float_Value),
    CustomStyle = "plyBlox_VarYellowDark",
    Description = "Alternative Block with different way of entering Attribute name.")]
    public class ActorAttribute_Get2_Block : Float_Value
    {

        [plyBlockField("Value Type", ShowValue = true)]
        public ActorAttribute.ValueType valueType;

        [plyBlockField("Ident Type")]
        public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.ObjectName;

        [plyBlockField("Attribute", ShowValue = true, DefaultObject = typeof(String_Value))]
        public String_Value attribName;

        [plyBlockField("from", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject")]
        public GameObject_Value target;

        [plyBlockField("Cache target")]
        public bool cacheTarget;

        /// <summary>
        /// The resolved attribute; it is cleared after each Run when caching is off.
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

            if (attribName == null)
            {
                Log(LogType.Error, "Attribute name must be specified");
                blockIsValid = false;
            }

        }

        /// <summary>
        /// Looks up the Actor on the target or on the blox owner, then the attribute by the
        /// evaluated name. Every failure sets blockIsValid false, logs the reason and leaves attrib
        /// null.
        /// </summary>
        void GetAttribute()
        {

            Actor actor = null;
            GameObject obj = (target == null ? owningBlox.gameObject : target.RunAndGetGameObject());
            if (obj != null)
            {
                actor = obj.GetComponent<Actor>();
                if (actor == null)
                {
                    blockIsValid = false;
                    Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor component on it.");
                    return;
                }
            }
            else
            {
                blockIsValid = false;
                Log(LogType.Error, "The Target is invalid. No GameObject was found.");
                return;
            }

            string aName = attribName.RunAndGetString();
            attrib = actor.actorClass.GetAttribute(aName, identType);
            if (attrib == null)
            {
                blockIsValid = false;
                Log(LogType.Error, "The Attribute [" + aName + "] could not be found on the Actor [" + actor.ObjectPrettyName() + "]");
                return;
            }

        }

        public override BlockReturn Run(BlockReturn param)
        {

            if (attrib == null)
            {
                // Validity is re-evaluated on every uncached run, so a block that failed earlier
                // can succeed once a name block is present and the lookup works.
                blockIsValid = attribName != null;
                if (blockIsValid) GetAttribute();
                if (!blockIsValid) return BlockReturn.ERROR;
            }

            // If valueType matches none of the three cases, value keeps whatever it held from the
            // previous run.
            if (valueType == ActorAttribute.ValueType.CONSUMABLE)
            {
                value = attrib.ConsumableValue;
            }
            else if (valueType == ActorAttribute.ValueType.BASE)
            {
                value = attrib.Value;
            }
            else if (valueType == ActorAttribute.ValueType.BONUS)
            {
                value = attrib.BonusValue;
            }

            // Dropping the reference makes the next Run repeat the whole lookup, picking up a
            // changed target or attribute name.
            if (!cacheTarget)
            {
                attrib = null;
            }

            return BlockReturn.CONTINUE;

        }

    }
}
