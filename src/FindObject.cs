/*
 * Block that returns a scene GameObject found by name, or the owning object when the name field is
 * empty.
 */
using UnityEngine;
using plyBloxKit;

[plyBlockAttribute("LorvaLin", "Object", "Find Object", BlockType.BlockCode,
	ReturnValueType = typeof(UnityObject_Value), 
	ShowName = "Find Object", 
	ReturnValueString = "Return UnityObject", 
	Description="Finds and return the specified object.")]
public class FindObject : UnityObject_Value
{
	/// <summary>
	/// An empty field gives the object that owns the blox.
	/// </summary>
	[plyBlockField("nama", ShowName = false, ShowValue = true,
		DefaultObject = typeof(String_Value), EmptyValueName = "-self-",
		Description="The name of the object to find.")]
	public String_Value go;
	public override BlockReturn Run(BlockReturn param){ 
		// GameObject.Find matches only active objects and returns null when none has the name. A
		// name containing slashes is read as a hierarchy path.
		value = go == null ? owningBlox.gameObject : GameObject.Find(go.RunAndGetString());
        return param;
    }
}
