/*
 * Serializable name and id pair that looks up the matching ActorAttribute on an actor's class and
 * keeps the result.
 */
using System;
using plyCommon;
using plyGame;

[Serializable]
public class ActorAttributeDefinition
{
	public string				name;
	public string				id;
	
	private ActorAttribute		mAttribute;
	
	public ActorAttribute GetAttribute (Actor actor)
	{
		// A non-null result is kept and returned on later calls whatever actor is passed; a null
		// result is looked up again next time.
		if (mAttribute == null)
		{
			mAttribute = actor.actorClass.GetAttribute (new UniqueID(id));
		}
		return mAttribute;
	}
}
