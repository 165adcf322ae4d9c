/*
 * Block that returns the first faction of an Actor as text. Created makes sure the game globals
 * exist and turns caching on when the target is empty. Run resolves the target GameObject, or the
 * owning object, reads its Actor component and writes factions[0] converted with ToString. The
 * Actor reference is kept between runs only while cacheTarget is set.
 */
using UnityEngine;
using plyBloxKit;
using plyGame;

namespace FenleVik
{
	[plyBlockAttribute("LorvaLin", "plyGame", "Get Actor Faction", BlockType.BlockCode, 
		ShowName = "Get Actor Faction", 
		ReturnValueString = "Return String", 
		ReturnValueType = typeof(String_Value), 
		Description = "Returns the first faction this Actor is in.")]
	public class GetActorFaction : String_Value
	{
		[plyBlockField("from", ShowName = true, ShowValue = true, EmptyValueName = "-self-", SubName = "Target - GameObject",
			Description = "Should be object that has Actor component.")]
		public GameObject_Value target;
		[plyBlockField("Cache target",
			Description = "Tell plyBlox if it can cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;
		/// <summary>
		/// Actor found on the last run; it is cleared at the end of Run unless cacheTarget is true.
		/// </summary>
		Actor actor;
		
		public override void Created()
		{
			GameGlobal.Create();
			blockIsValid = true;
			if (target == null)
			{
				cacheTarget = true;
			}
		}

		public override BlockReturn Run(BlockReturn param)
		{
			GameObject obj = (target == null) ? owningBlox.gameObject : target.RunAndGetGameObject();
			if (obj != null)
			{
				actor = obj.GetComponent<Actor>();
				if (actor == null)
				{
					blockIsValid = false;
					Log(LogType.Error, "The Target is invalid. Could not find any plyGame related Actor component on it.");
					// Both failure paths mark the block invalid and return BlockReturn.Stop rather
					// than Error.
					return BlockReturn.Stop;
				}
			}

			// Reached when the target resolved to no GameObject; it passes only if an Actor is
			// still held from an earlier cached run.
			if (actor == null)
			{
				blockIsValid = false;
				Log(LogType.Error, "The Target is invalid. Could not find any GameObject with an Actor component.");
				return BlockReturn.Stop;
			}

			// An Actor with no factions yields an empty string instead of failing on index 0.
			value = actor.factions.Count == 0 ? string.Empty : actor.factions[0].ToString();
			if (!cacheTarget)
			{
				actor = null;
			}
			return BlockReturn.OK;
		}
	}
}
