/*
 * Block that returns the scene's main camera, found through Camera.main. It logs an error and
 * returns Error when there is none.
 */
using UnityEngine;
using plyBloxKit;

namespace plyBloxKit
{
	[plyBlockAttribute("Common", "Camera", "Get Main Camera", BlockType.BlockCode, Order = 0,
		ShowName = "Main Camera",
		ReturnValueString = "Return - UnityObject",
		ReturnValueType = typeof(UnityObject_Value),
		Description = "Get the main camera found on the scene.")]
public class GetMainCamera : UnityObject_Value
{
	[plyBlockField("Cache target",
		Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
	public bool cacheTarget;
	/// <summary>
	/// Camera from the last successful lookup; it is kept across runs only when cacheTarget is set.
	/// </summary>
	Camera c;

	public override void Created()
	{
		blockIsValid = true;
	}
	
	public override BlockReturn Run(BlockReturn param)
	{
		// Without cacheTarget, Camera.main is searched again on every run.
		if (c == null)
		{
			// Camera.main is the first enabled camera tagged MainCamera.
			c = Camera.main;
			if (c == null)
			{
				Log(LogType.Error,"Could not found any main camera on the scene.");
				return BlockReturn.Error;
			}
		}

		value = c;
		// Clearing it here means a change of main camera is seen on the next run.
		if (!cacheTarget) c = null;
		return BlockReturn.OK;
	}
}
}
