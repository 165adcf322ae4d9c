/*
 * Block that casts a ray forward from an object and returns the first GameObject whose collider it
 * hits, or null. The origin is the owning object unless another GameObject is given. The length
 * comes from the distance input, and the targets choice builds layer masks from the Player and NPC
 * layer names.
 */
using UnityEngine;
using plyBloxKit;

namespace FenleVik
{	
	[plyBlockAttribute("LorvaLin", "Physics", "Raycast GameObject", BlockType.BlockCode,
		ShowName = "Raycast",
		ReturnValueString = "Vector3",
		ReturnValueType = typeof(GameObject_Value),  
		Description = "Returns a GameObject if raycast position hits any.")]
	public class Raycast : GameObject_Value
	{	
		/// <summary>
		/// All hits every layer; the other values limit hits to the Player layer, the NPC layer, or
		/// both.
		/// </summary>
		public enum Target {All,PlayersOnly,NpcsOnly,AllActors}
		
		[plyBlockField("origin", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Point - Vector3",
			Description = "Point where the shield should be hit.")]
		public GameObject_Value from;
		[plyBlockField("max distance", ShowName = true, ShowValue = true, DefaultObject = typeof(Float_Value), EmptyValueName = "-Max-", SubName = "Float",
			Description = "Point where the shield should be hit.")]
		public Float_Value distance;
		[plyBlockField("targets", ShowName = true, ShowValue = true, EmptyValueName = "-All-", CustomValueStyle = "plyBlox_BoldLabel", SubName = "LayerMask",
			Description = "Point where the shield should be hit.")]
		public Target targets;	
		
		public override void Created()
		{
			blockIsValid = true;
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			// ~0 sets every bit, so All leaves no layer out.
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
			
			Transform trans = (from==null)?owningBlox.transform:from.RunAndGetGameObject().transform;
			
			// Turns the local forward axis into a world-space direction, so the ray follows where
			// the object faces.
			Vector3 forward = trans.TransformDirection(Vector3.forward);
			Ray ray = new Ray(trans.position,forward);
			
			RaycastHit hit;
			// An empty distance gives float.MaxValue, so the ray has no practical limit. A
			// distance of 10 reports only colliders within 10 units of the origin.
			if (Physics.Raycast(ray, out hit, (distance==null)? float.MaxValue : distance.RunAndGetFloat(), mask))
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
