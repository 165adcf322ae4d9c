/*
 * Condition block that reports whether a GameObject, or the owning object when the field is empty,
 * is active in the hierarchy, meaning the object and all its parents are active.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{
[plyBlockAttribute("LorvaLin", "Object", "Is Active In Hierarchy", BlockType.BlockCondition,
	ReturnValueType = typeof(Bool_Value), ShowName = "Is",
	ReturnValueString = "Return Bool", 
	Description="Wheter the target gameObject is active in hierarchy.")]
public class IsActiveInHierarchy : Bool_Value
{
	[plyBlockField("target", ShowName = false, ShowValue = true, ShowAfterField = "Active In Hierarchy", EmptyValueName = " - self-",
		Description="The target GameObject.")]
	public GameObject_Value go;
	public override BlockReturn Run(BlockReturn param){ 
		GameObject obj = (go == null) ? owningBlox.gameObject : go.RunAndGetGameObject();
		value = obj.activeInHierarchy;
        // Returns param unchanged rather than a fixed OK.
        return param;
    }
}
}
