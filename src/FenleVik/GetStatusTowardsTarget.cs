/*
 * Block that returns, as an integer, the highest status one Actor holds towards another. Run looks
 * up an Actor for each target only while that slot is empty. An empty target in either slot falls
 * back to the owning object. Created turns on caching for both actors when either target is empty.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "plyGame", "Get Status Towards Target", BlockType.BlockCode, Order = 4,
		ReturnValueString = "Return - Integer",
		ReturnValueType = typeof(Int_Value),
		CustomStyle = "plyBlox_VarYellowDark",
		Description = "Returns the Status of the Actor towards the Player.\n0 = Friendly\n1 = Neutral\n2 = Hostile")]
	public class GetStatusTowardsTarget : Int_Value
	{
		[plyBlockField("Status of", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject",
			Description = "Should be object that has Actor component.")]
		public GameObject_Value target;

		[plyBlockField("towards", ShowName = true, ShowValue = true, EmptyValueName = "-null-", SubName = "Target - GameObject",
			Description = "Should be object that has Actor component.")]
		public GameObject_Value target2;

		[plyBlockField("Cache target",
			Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;
		/// <summary>
		/// Status source and subject. Each is looked up only while null, so a cached one survives a
		/// failed lookup of the other.
		/// </summary>
		Actor actor, actor2;

		public override void Created()
		{
			GameGlobal.Create();
			blockIsValid = true;
			// One empty target turns on caching for both actors, including one given by an
			// explicit GameObject.
			if (target == null || target2 == null)
			{
				cacheTarget = true;
			}
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
			if (actor==null)
			{
				GameObject obj = (target == null) ? owningBlox.gameObject : target.RunAndGetGameObject();
				if (obj != null)
				{
					actor = obj.GetComponent<Actor>();
				}
				if (actor == null)
				{
					blockIsValid = false;
					Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor component on it.");
					return BlockReturn.Error;
				}
			}

			if (actor2==null)
			{
				// An empty second target also means the owning object, even though the field shows
				// -null-. With both targets empty, the owner's status towards itself is read.
				GameObject obj = (target2 == null) ? owningBlox.gameObject : target2.RunAndGetGameObject();
				if (obj != null)
				{
					actor2 = obj.GetComponent<Actor>();
				}
				if (actor2 == null)
				{
					blockIsValid = false;
					Log(LogType.Error, "The Target2 is invalid. Could not find any plyGame related Actor component on it.");
					// When this fails after actor succeeded, actor stays set into the next run
					// whatever cacheTarget says, because the clearing below is skipped.
					return BlockReturn.Error;
				}
			}
			
			// The enum returned by HighestStatusToTarget is cast to its integer value.
			value = (int)actor.HighestStatusToTarget(actor2);

			// Both actors are cleared here when caching is off, so they are looked up again on
			// the next run.
			if (!cacheTarget)
			{
				actor = null;
				actor2 = null;
			}
			return BlockReturn.OK;
		}
	}
}
