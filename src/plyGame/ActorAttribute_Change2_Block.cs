/*
 * Provides a plyBlox flow block that adds a number to an actor attribute's consumable, base or
 * bonus value, naming the attribute through a string value block matched by identType. Created
 * validates the setup and forces caching when the target is self. Run resolves the attribute
 * lazily through GetAttribute on first use, keeps it when caching is on and otherwise drops it so
 * the next Run looks it up again.
 */
using UnityEngine;
using plyGame;
using plyBloxKit;
using plyCommon;

namespace plyGame
{
    [plyBlockAttribute("Character", "Actor (plyRPG)", "Change Attribute (2)", BlockType.FLOWCONTROL,
    Order = 4, ShowName = "Change Attribute",
    Description = "Alternative Block with different way of entering Attribute name.")]
    public class ActorAttribute_Change2_Block : plyBlock
    {

        [plyBlockField("Value Type", ShowValue = true)]
        public ActorAttribute.ValueType valueType = ActorAttribute.ValueType.CONSUMABLE;

        [plyBlockField("Ident type")]
        public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.ObjectName;

        [plyBlockField("Attribute", ShowValue = true, DefaultObject = typeof(String_Value))]
        public String_Value attribName;

        [plyBlockField("of", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject")]
        public GameObject_Value target;

        [plyBlockField("with influence", ShowName = true, ShowValue = true, EmptyValueName = "-none-", SubName = "Influence - GameObject")]
        public GameObject_Value influence;

        [plyBlockField("by", ShowName = true, ShowValue = true, DefaultObject = typeof(Float_Value), SubName = "Value - Float")]
        public Float_Value val;

        [plyBlockField("Cache target")]
        public bool cacheTarget;

        /// <summary>
        /// The resolved attribute; null means the next Run must look it up.
        /// </summary>
        ActorAttribute attrib;

        public override void Created()
        {

            GameGlobal.Create();
            blockIsValid = true;

            // A self target cannot change, so its lookup is always cached.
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
        /// Finds the Actor on the target, or on the object that owns this blox when no target is
        /// set, then looks up the attribute by the evaluated name. Each failure sets blockIsValid
        /// false, logs an error and leaves attrib null, which Run turns into an ERROR return.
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
                Log(LogType.Error, "The Attribute [" + aName + "] could not be found on the Actor [" + actor.def.screenName + "]");
                return;
            }

        }

        public override BlockReturn Run(BlockReturn param)
        {

            if (attrib == null)
            {
                GetAttribute();
                // Stops the flow when the lookup failed, before any attribute is touched.
                if (!blockIsValid) return BlockReturn.ERROR;
            }

            if (valueType == ActorAttribute.ValueType.CONSUMABLE)
            {
                // Adds to the current consumable value, so 40 with val -15 becomes 25, and passes
                // the influence object when one is set.
                attrib.SetConsumableValue(attrib.ConsumableValue + val.RunAndGetFloat(), (influence == null) ? null : influence.RunAndGetGameObject());

            }
            else if (valueType == ActorAttribute.ValueType.BASE)
            {

                // The float is cast to int, which truncates toward zero: 2.7 changes the base by 2
                // and -1.5 by -1.
                attrib.ChangeBaseValueBy((int)val.RunAndGetFloat());

            }
            else if (valueType == ActorAttribute.ValueType.BONUS)
            {

                attrib.ChangeSimpleBonus((int)val.RunAndGetFloat());

            }

            // Without caching, the next Run repeats the lookup, so a changed target or attribute
            // name is picked up.
            if (!cacheTarget)
            {
                attrib = null;
            }

            return BlockReturn.CONTINUE;

        }

    }
}
