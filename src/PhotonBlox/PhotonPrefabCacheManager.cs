/*
 * Scene singleton that sets PhotonNetwork's RPC and prefab-cache options on Start. When the prefab
 * cache is on, it registers prefabs by name in both PhotonNetwork.PrefabCache and
 * NetworkingPeer.PrefabCache. Prefabs come from the inspector list, then from player characters,
 * their art and the default player prefab, then from item prefabs, and each group has its own
 * flag. Instance tries a Resources asset named prefabcache first, then any scene object, and keeps
 * the first one found.
 */
using plyGame;
using UnityEngine;

namespace PhotonBlox
{
    /// <summary>
    /// Caches your game's prefabs. Add this script to the root of your game hierarchy to initialize the cache.
    /// </summary>
    public class PhotonPrefabCacheManager : MonoBehaviour
    {
        public bool usePrefabCache;
        public System.Collections.Generic.List<GameObject> prefabs = new System.Collections.Generic.List<GameObject>();

        /// <summary>
        /// If true, the player characters and art objects are automatically cached.
        /// </summary>
        public bool cacheActors = true;

        /// <summary>
        /// If true, item objects are automatically cached.
        /// </summary>
        public bool cacheItems = true;

        /// <summary>
        /// If true, SendMonoMessage targets are automatically updated.
        /// </summary>
        public bool cacheMonoMessages = true;

        /// <summary>
        /// If true, PhotonNetwork caches the MonoBehaviours used for RPCs.
        /// </summary>
        public bool cacheRPCs = true;

        /// <summary>
        /// Cached after the first successful lookup, so later Instance calls skip both searches.
        /// </summary>
        static PhotonPrefabCacheManager mInst;
        public static PhotonPrefabCacheManager Instance
        {
            get
            {
                if (mInst == null)
                {
                    mInst = Resources.Load<PhotonPrefabCacheManager>("prefabcache");
                }

                if (mInst == null)
                {
                    mInst = FindObjectOfType<PhotonPrefabCacheManager>();
                }
                return mInst;
            }
        }

        void Awake()
        {
        }

        void Start()
        {
            gameObject.name = "Photon Prefab Cache";

            PhotonNetwork.UseRpcMonoBehaviourCache = cacheRPCs;
            // RPCs are always set to start as coroutines, whatever the flags say.
            PhotonNetwork.StartRpcsAsCoroutine = true;
            PhotonNetwork.UsePrefabCache = usePrefabCache;
            // Both layers get the same flag, so they agree on whether cached prefabs are used.
            NetworkingPeer.UsePrefabCache = usePrefabCache;

            if (usePrefabCache)
            {
                for (int i = 0, imax = prefabs.Count; i < imax; i++)
                {
                    if (prefabs[i] == null) continue;
                    AddToCache(prefabs[i]);
                }

                if (cacheActors)
                {
                    for (int i = 0, imax = PlayerManager.Instance.playerCharacters.Count; i < imax; i++)
                    {
                        PlayerManagerCharacterData def = PlayerManager.Instance.playerCharacters[i];
                        // A character with no prefab is skipped entirely, art prefabs included.
                        if (def.characterPrefab == null) continue;
                        AddToCache(def.characterPrefab);

                        for (int a = 0, amax = def.artPrefabs.Count; a < amax; a++)
                        {
                            // Uses Unity's object truth test, so destroyed or unassigned art
                            // entries are skipped.
                            if (def.artPrefabs[a]) AddToCache(def.artPrefabs[a]);
                        }
                    }

                    if (PlayerManager.Instance.defaultPlayerFab != null) AddToCache(PlayerManager.Instance.defaultPlayerFab);
                }

                if (cacheItems)
                {
                    for (int i = 0, imax = ItemsAsset.Instance.itemFabs.Count; i < imax; i++)
                    {
                        GameObject go = ItemsAsset.Instance.itemFabs[i];
                        if (go != null)
                        {
                            AddToCache(go);
                        }
                    }
                }
            }
        }

        void AddToCache(GameObject go)
        {
            // Entries are keyed by prefab name, and each dictionary is checked separately. When
            // two prefabs share a name, the first one registered wins and the later one is
            // ignored.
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
