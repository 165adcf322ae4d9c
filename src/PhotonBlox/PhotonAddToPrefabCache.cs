/*
 * Turns on Photon's prefab cache and registers a GameObject under its name in both
 * PhotonNetwork.PrefabCache and NetworkingPeer.PrefabCache. An empty object field still enables
 * caching but adds nothing.
 */
using plyBloxKit;

using UnityEngine;

namespace PhotonBlox
{
	[plyBlockAttribute("Photon", "Photon Network", "Add To Prefab Cache", 
		BlockType.Event,
		ShowName = "Cache",
		Order = 50,
		Description = "Get all player prefabs from Player Manager and adds them to the Photon prefab cache to keep references to GameObjects for frequent instantiation (out of memory instead of loading the Resources).")]
	public class PhotonAddToPrefabCache : plyBlock 
	{
		[plyBlockFieldAttribute("object",
			ShowName = true, ShowValue = true,
			EmptyValueName = "-null-",
			Description = "The GameObject that its going to be added to the Photon prefab cache.")]
		public GameObject_Value obj;

		public override void Created ()
		{
			blockIsValid = true;
		}

		public override void Initialise ()
		{
		}

		public override BlockReturn Run (BlockReturn param)
		{
			PhotonNetwork.UsePrefabCache = true;

			if (obj != null) 
			{
				AddToCache(obj.RunAndGetGameObject());
			}

			return BlockReturn.OK;
		}

		void AddToCache(GameObject go)
		{
			// Each cache is checked on its own. If a name is already present, the existing entry
			// is kept and this object is not stored under it.
			if (!PhotonNetwork.PrefabCache.ContainsKey(go.name)) 
			{
				PhotonNetwork.PrefabCache.Add(go.name, go);
			}
			if (!NetworkingPeer.PrefabCache.ContainsKey(go.name)) 
			{
				NetworkingPeer.PrefabCache.Add(go.name, go);
			}
		}
	}
}
