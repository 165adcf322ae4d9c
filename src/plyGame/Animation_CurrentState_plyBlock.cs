/*
 * Tests whether an Animator's current state on a given layer matches a state name. The Animator
 * comes from the target, or from the owning object when no target is set. It is kept between runs
 * when caching is on, which is forced for the self case. Created turns on stopAllOnError and marks
 * the block invalid if no state name is given.
 */
using plyBloxKit;
using UnityEngine;

namespace plyGame
{
	[plyBlockAttribute("Anim", "Animation", "Is State playing", blockType=BlockType.Condition, Order=7,
	                   ShowIcon="animation",
	                   ReturnValueString="Return - Boolean", ReturnValueType=typeof(Bool_Value),
	                   Description="Returns true if the given state name is playing.")]
	/// <summary>
	/// Animation is state playing block.
	/// </summary>
	public class Animation_CurrentState_plyBlock : Bool_Value
	{
		[plyBlockField("Is", ShowAfterField="playing", ShowName=true, ShowValue=true, DefaultObject=typeof(String_Value), EmptyValueName="-invalid-", SubName="Value - String", Description="The name of the state.")]
		public String_Value stateName;
		[plyBlockField("in", ShowName=true, ShowValue=true, EmptyValueName="-self-", SubName="Target - GameObject", Description="The GameObject that has an Animator component on it.")]
		public GameObject_Value target;
		[plyBlockField("on layer", ShowName=true, ShowValue=true, EmptyValueName="0", SubName="Layer - Integer", Description="The layer where the state is.")]
		public Int_Value layer;
		
		[plyBlockField("Cache Target", Description="Tell plyBlox whether it may cache a reference to the Target Object, if you know it will not change, improving performance a little. This is done either way when the target is -self-")]
		public bool cacheTarget;
		
		public override void Created()
		{
			stopAllOnError = true;
			
			if(target == null) cacheTarget = true;
			blockIsValid = stateName != null;
			if(!blockIsValid) {
				Log(LogType.Error, "The state name must be set.");
			}
		}
		
		private Animator ani;
		
		public override BlockReturn Run(BlockReturn param)
		{
			if(ani == null) {
				GameObject t = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();
				// GetComponent is skipped when the object is null, so a missing object and a
				// missing Animator lead to the same error.
				if(t != null) ani = t.GetComponent<Animator>();
				if(ani == null) {
					blockIsValid = false;
					Log(LogType.Error, "The target is invalid.");
					return BlockReturn.Error;
				}
			}
			
			// An unset layer field uses the base layer (0).
			int lay = layer == null ? 0 : layer.RunAndGetInt();
			// The state name input is evaluated on every run, even while the Animator is cached.
			// Only the layer's current state info is tested.
			value = ani.GetCurrentAnimatorStateInfo(lay).IsName(stateName.RunAndGetString());
			
			// Without caching, the Animator is dropped so the next run resolves the target again.
			if(!cacheTarget) ani = null;
			
			return BlockReturn.Normal;
		}
	}
}
