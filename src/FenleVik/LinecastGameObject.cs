/*
 * Block that casts a line between two points and returns the first GameObject whose collider it
 * hits, or null. The targets choice picks a layer mask built from the Player and NPC layer names.
 * An empty start or end uses the owning object's position.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{	
	[plyBlockAttribute("LorvaLin", "Physics", "Linecast GameObject", BlockType.BlockCode,
		ShowName = "Linecast",
		ReturnValueString = "Vector3",
		ReturnValueType = typeof(GameObject_Value), 
		Description = "Returns a GameObject if raycast position hits any.")]
	public class LinecastGameObject : GameObject_Value
	{	
		/// <summary>
		/// All uses every layer; the other values map to the Player layer, the NPC layer, or both.
		/// </summary>
		public enum Target {All,PlayersOnly,NpcsOnly,AllActors}
		
		[plyBlockField("start", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Point - Vector3",
			Description = "Point where the shield should be hit.")]
		public Vector3_Value start;
		[plyBlockField("end", ShowName = true, ShowValue = true, DefaultObject = typeof(Vector3_Value), EmptyValueName = "-self-", SubName = "Point - Vector3",
			Description = "Point where the shield should be hit.")]
		public Vector3_Value end;
		[plyBlockField("targets", ShowName = true, ShowValue = true, EmptyValueName = "-All-", CustomValueStyle = "plyBlox_BoldLabel", SubName = "LayerMask",
			Description = "Point where the shield should be hit.")]
		public Target targets;	
		
		public override void Created()
		{
			blockIsValid = true;
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			// ~0 sets every bit, so All hits colliders on any layer.
			LayerMask mask = ~0;
			if (targets==Target.PlayersOnly)
			{
				mask = LayerMask.GetMask("Player");
			}
			else if (targets==Target.NpcsOnly)
			{
				mask = LayerMask.GetMask("NPC");
			}
			else if (targets==Target.AllActors)
			{
				mask = LayerMask.GetMask("NPC","Player");
			}
			
			Vector3 pos1 = (start==null)?owningBlox.transform.position:start.RunAndGetVector3();
			// With both points empty, start and end are the same position.
			Vector3 pos2 = (end==null)?owningBlox.transform.position:end.RunAndGetVector3();
			
			RaycastHit hit;
			// Reports the first collider along the segment from pos1 to pos2; a miss clears value
			// to null.
			if (Physics.Linecast(pos1, pos2, out hit, mask))
			{
				value = hit.collider.gameObject;
			}
			else
			{
				value = null;
			}
			return BlockReturn.OK;
		}
	}
}
