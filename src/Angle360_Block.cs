/*
 * Reports the angle from one direction vector to another around the world up axis, folded into the
 * range above 0 and up to 360 degrees. Created marks the block invalid unless both inputs are set.
 */
using plyBloxKit;
using plyCommon;
using UnityEngine;

[plyBlockAttribute("Math", "Misc", "Angle 360",
  blockType=BlockType.Value,
  ShowName="Angle 360",
  ReturnValueString="Float",
  ReturnValueType=typeof(Float_Value),
  Description="Returns signed angle between two direction vectors."
)]
/// <summary>
/// Angle block, which returns 360 degree. So negative angle is flipped to its positive 360 counter part.
/// </summary>
public class Angle360_Block : Float_Value
{
	[plyBlockField("between", ShowName = true, ShowValue = true)]
	public Vector3_Value v1;
	[plyBlockField("and", ShowName = true, ShowValue = true)]
	public Vector3_Value v2;
	
	public override void Created()
	{
		blockIsValid = v1 != null && v2 != null;
		if(!blockIsValid) {
			Log(LogType.Error, "Both fields must be set");
		}
	}

	public override BlockReturn Run(BlockReturn param)
	{
		value = Angle360(v1.RunAndGetVector3(), v2.RunAndGetVector3(), Vector3.up);
		return BlockReturn.Normal;
	}

	float Angle360(Vector3 v1, Vector3 v2, Vector3 n)
	{
		// Vector3.Angle is unsigned, 0 to 180. The sign of the cross product projected onto n
		// tells which side of v1 the vector v2 lies on.
		float thetta = Vector3.Angle(v1, v2);
		float sgn = Mathf.Sign(Vector3.Dot(n,Vector3.Cross(v1, v2)));
		float t =  thetta * sgn;
		// Example: 90 degrees with sign -1 gives t = -90, which is returned as 270. Parallel
		// vectors give a zero cross product, Mathf.Sign(0) is 1, so t = 0, which takes this branch
		// and returns 360.
		return t <= 0f ? 360f + t : t;
	}
}
