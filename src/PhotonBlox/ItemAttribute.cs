/*
 * ItemSkill holds a skill id with an optional slot number, and ItemAttribute holds one item
 * attribute's settings and turns a level into its value. When growth is off the fixed value is
 * returned. Otherwise the value is read from a growth curve, which is rebuilt from value, maxValue
 * and maxLevel if it is missing or empty.
 */
using UnityEngine;
using plyCommon;
using plyBloxKit;
using plyGame;

namespace PhotonBlox
{
    [System.Serializable]
    public class ItemSkill
    {
        public string skillId;
        public bool useSlot;
        public int slot;
    }

    [System.Serializable]
    public class ItemAttribute
    {
        public string name;
        public string id;
        public bool foldout;
        public int value = 10;
        public int maxValue = 20;
        public bool canGrow = true;
        public plyCurve growthCurve = new plyCurve(10, 0, 50);
        public ActorAttribute.ValueType valueType = ActorAttribute.ValueType.Auto;

        public int GetValue(int level, int maxLevel)
        {
            if (canGrow)
            {
                // There was no way to prepopulate the curve in the Editor space except to define it ahead of time.
                if (growthCurve == null || ((growthCurve.values.Length == 0) && maxLevel > 1))
                {
                    // The rebuild happens only when the curve is null, or when it is empty and
                    // maxLevel is above 1. With maxLevel 1, an empty curve is kept as it is.
                    growthCurve = new plyCurve(maxLevel, value, maxValue);
                }
            }

            // The level is shifted down by one before the curve lookup, so level 1 is read at 0
            // and level 5 at 4.
            return canGrow ? growthCurve.GetYValue(level - 1) : value;
        }
    }
}
