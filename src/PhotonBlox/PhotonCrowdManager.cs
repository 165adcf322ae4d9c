/*
 * Keeps a crowd of networked characters and ground items consistent across a Photon room through
 * one persistent singleton. Static helpers called by game code either send an RPC at once (spawns,
 * item creation and removal, loot, ownership, identity) or queue work in static hashtables: orders
 * is keyed by order type and then unit id, and syncOrders by target player and then unit id.
 * Update flushes both queues every sendRate seconds while in a room. Receivers apply each entry to
 * the PhotonCharacter found by that id. When a player connects, the master client sends it a
 * snapshot of spawned characters, registered items and the id counter; leaving the room clears all
 * static state.
 */
using UnityEngine;

using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace PhotonBlox
{

    [RequireComponent(typeof(PhotonView))]
    public class PhotonCrowdManager : FenleVik.Singleton<PhotonCrowdManager>
    {
        public class ItemData
        {
            public string prefabId;
            public Vector3 position;
            public Vector3 forward;
            public Quaternion rotation;
            public bool dropEffect;
            public bool useRigidbody;
            public int delayCounter;
        }

        public bool debug;

        /// <summary>
        /// Maps an item's unique id to a hashtable with the short keys uid, id, p, f, r, d, ur and
        /// dc. The master sends the whole table to each joining player, and BulkSpawn on the
        /// receiver replaces its own table with the one it receives.
        /// </summary>
        static ExitGames.Client.Photon.Hashtable spawnedItems = new ExitGames.Client.Photon.Hashtable();
        /// <summary>
        /// Key is prefab name, a pipe, then unique id, for example "Goblin|12". Spawn adds the
        /// entry and removes it again through the object's DestroyListener.
        /// </summary>
        static Dictionary<string, PhotonObject> spawned = new Dictionary<string, PhotonObject>();

        /// <summary>
        /// Outer key is the OrderType cast to int, and the inner hashtable maps unit id to that
        /// order's object[] payload. Order overwrites an earlier payload for the same type and
        /// unit, so only the latest one is sent in each flush.
        /// </summary>
        static ExitGames.Client.Photon.Hashtable orders = new ExitGames.Client.Photon.Hashtable();
        /// <summary>
        /// Cleared with the rest of the static state in CleanUp.
        /// </summary>
        public static ExitGames.Client.Photon.Hashtable spawnInfo = new ExitGames.Client.Photon.Hashtable();
        /// <summary>
        /// Key is the target PhotonPlayer and the value maps unit id to a 12-element object[]. Each
        /// player gets its own BulkSync RPC carrying only its entries.
        /// </summary>
        static ExitGames.Client.Photon.Hashtable syncOrders = new ExitGames.Client.Photon.Hashtable();
        /// <summary>
        /// Seconds between flushes of the queued orders. At 0.3 that is about three flushes per
        /// second.
        /// </summary>
        [Range(0.01f, 5f)]
        public float sendRate = 0.3f;

        /// <summary>
        /// Time.time after which the next flush may run. It starts at 0, so the first Update in a
        /// room flushes at once.
        /// </summary>
        private float bulkTimer;
        private PhotonView mView;
        /// <summary>
        /// Lazily resolves the view of the singleton Instance, not necessarily of this component.
        /// RequireComponent makes sure a PhotonView exists on the manager's own object.
        /// </summary>
        public PhotonView photonView
        {
            get
            {
                if (mView == null)
                {
                    mView = PhotonView.Get(Instance);
                }
                return mView;
            }
        }
        /// <summary>
        /// Shared id counter for SpawnNew. A joining client takes the master's value in BulkSpawn,
        /// and CleanUp resets it to 0.
        /// </summary>
        static int lastId = 0;
        const string BULK_ORDER = "BulkOrders";
        const string SYNC_ORDER = "BulkSync";


        /// <summary>
        /// orderCount and syncOrderCount hold how many entries the last flush sent, for inspection
        /// in the editor.
        /// </summary>
        public int orderCount, syncOrderCount, sizeBytes;

        [ContextMenu("Debug Info")]
        void DebugInfo()
        {
            Debug.LogFormat("Spawned Items: {0}, spawned NPCS: {1}, orders: {2}", spawnedItems.Count, spawned.Count, orders.Count);
            Debug.LogFormat("Spawned Items: {0}", spawnedItems.ToStringFull());
        }

        /// <summary>
        /// Runs the singleton setup first, then registers this object with
        /// PhotonBloxUtils.CacheTarget.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            PhotonBloxUtils.CacheTarget(gameObject);

        }

        /// <summary>
        /// Keeps the manager, and with it its PhotonView, alive across scene loads.
        /// </summary>
        void Start()
        {

            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Creates the singleton only when none exists, so repeated calls are harmless.
        /// </summary>
        public static void Init()
        {
            if (Instance == null)
            {
                Debug.Log("PhotonCrowdManager Initialized");
                ForceCreate();
            }
        }

        /// <summary>
        /// Runs the batched send loop, and only while in a room. Orders go first to all other
        /// clients, then sync orders go to their target players. The timer is reset even when both
        /// queues were empty.
        /// </summary>
        void Update()
        {
            if (!PhotonNetwork.inRoom)
                return;
            if (Time.time > bulkTimer)
            {
                if (orders.Count > 0)
                {
                    // The whole orders table travels in one RPC. Orders queued after it is cleared
                    // go into the next batch.
                    photonView.RPC(BULK_ORDER, PhotonTargets.Others, orders);
                    if (debug)
                        Debug.Log(string.Concat("orders ", orders.Count, " /*/// ", orders.ToStringFull(), " / ", JsonUtility.ToJson(orders, true)));
                    orderCount = orders.Count;
                    orders.Clear();
                }

                if (syncOrders.Count > 0)
                {
                    foreach (System.Collections.DictionaryEntry kvp in syncOrders)
                    {
                        // Sends each player's batch only to that player, cast back from the
                        // DictionaryEntry.
                        photonView.RPC(SYNC_ORDER, kvp.Key as PhotonPlayer, kvp.Value as Hashtable);
                    }
                    if (debug)
                        Debug.Log(string.Concat("syncOrders ", syncOrders.Count, " /*/// ", syncOrders.ToStringFull()));
                    syncOrderCount = syncOrders.Count;
                    syncOrders.Clear();
                }

                // For example, with a flush at t=10.0 and sendRate 0.3, the next flush happens on
                // the first frame after t=10.3.
                bulkTimer = Time.time + sendRate;
            }
        }

        /// <summary>
        /// Called from OnLeftRoom. Resetting lastId to 0 makes ids start over in the next room.
        /// </summary>
        private void CleanUp()
        {
            spawnInfo.Clear();
            spawnedItems.Clear();
            orders.Clear();
            spawned.Clear();
            syncOrders.Clear();
            lastId = 0;
        }

        /// <summary>
        /// Post-increment returns the current value and then advances it: with lastId at 5 it
        /// returns 5 and leaves 6.
        /// </summary>
        public static int GetNewID()
        {
            return lastId++;
        }

        /// <summary>
        /// Drops the local record and asks the other clients to destroy their copy. The local
        /// object itself is not destroyed here.
        /// </summary>
        public static void UnRegisterItem(int uniqueId)
        {
            if (spawnedItems.ContainsKey(uniqueId))
            {
                spawnedItems.Remove(uniqueId);
            }
            if (PhotonCrowdManager.Instance && PhotonCrowdManager.Instance.photonView)
            {
                PhotonCrowdManager.Instance.photonView.RPC("DoDestroyItem", PhotonTargets.Others, uniqueId);
            }
        }

        /// <summary>
        /// Packs the item into a hashtable that is stored for later joiners; on a duplicate
        /// uniqueId the earlier entry is kept. The RPC is still sent in every case. Its argument
        /// order puts rot before forward, to match the DoCreateItem signature.
        /// </summary>
        public static void RegisterItem(
            int uniqueId,
            string itemPrefabId,
            Vector3 pos,
            Vector3 forward,
            Quaternion rot,
            bool dropEffect,
            bool useRigidbody,
            int delayCounter
        )
        {
            var item = new Hashtable();
            item.Add("uid", uniqueId);
            item.Add("id", itemPrefabId);
            item.Add("p", pos);
            item.Add("f", forward);
            item.Add("r", rot);
            item.Add("d", dropEffect);
            item.Add("ur", useRigidbody);
            item.Add("dc", delayCounter);

            if (!spawnedItems.ContainsKey(uniqueId))
            {
                spawnedItems.Add(uniqueId, item);
            }
            if (PhotonCrowdManager.Instance && PhotonCrowdManager.Instance.photonView)
            {
                PhotonCrowdManager.Instance.photonView.RPC("DoCreateItem", PhotonTargets.Others, uniqueId, itemPrefabId, pos, rot, forward, dropEffect, useRigidbody, delayCounter);
            }
        }

        /// <summary>
        /// Sends the owner's number and the object's prefabId string. Receivers look that string up
        /// in spawned.
        /// </summary>
        public static void RegisterOwner(PhotonObject item, int owner)
        {
            if (PhotonCrowdManager.Instance && PhotonCrowdManager.Instance.photonView)
            {
                PhotonCrowdManager.Instance.photonView.RPC("DoRegisterOwner", PhotonTargets.Others, owner, item.prefabId.ToString());
            }
        }

        public static void UnRegisterOwner(PhotonObject item)
        {
            if (PhotonCrowdManager.Instance && PhotonCrowdManager.Instance.photonView)
            {
                PhotonCrowdManager.Instance.photonView.RPC("DoUnRegisterOwner", PhotonTargets.Others, item.prefabId.ToString());
            }
        }


        /// <summary>
        /// PhotonTargets.All makes the caller run the DropLoot RPC too. A null subject becomes an
        /// empty string, which the receiver turns into a null source object.
        /// </summary>
        public static void DropLoot(string lootName, Vector3 position, PhotonObject subject)
        {
            if (PhotonCrowdManager.Instance != null)
            {
                Debug.Log("DropLoot from " + subject + " | " + PhotonNetwork.masterClient);
                PhotonCrowdManager.Instance.photonView.RPC("DropLoot", PhotonTargets.All, lootName, position, subject == null ? string.Empty : subject.prefabId.ToString());
            }
        }

        /// <summary>
        /// Also sent to All, including the caller; a null subject is sent as an empty string.
        /// </summary>
        public static void DropLootToPlayerBag(string lootName, PhotonObject subject)
        {
            if (PhotonCrowdManager.Instance != null)
            {
                PhotonCrowdManager.Instance.photonView.RPC("DropLootToPlayerBag", PhotonTargets.All, lootName, subject == null ? string.Empty : subject.prefabId.ToString());
            }
        }

        


        /// <summary>
        /// AllViaServer makes every client, the caller included, run Spawn with the same id taken
        /// from the caller's counter. data, if given, holds a spawn point id and a spawn point view
        /// id.
        /// </summary>
        public static void SpawnNew(string prefab, Vector3 position, Quaternion rotation, object[] data)
        {
            if (PhotonCrowdManager.Instance != null)
            {
                PhotonCrowdManager.Instance.photonView.RPC("Spawn", PhotonTargets.AllViaServer, true, prefab, position, rotation,  GetNewID(), data);
            }
        }

        /// <summary>
        /// Tells the other clients to find their copy by its prefabId string and to adopt this
        /// object's id, position and rotation.
        /// </summary>
        public static void Identify(PhotonObject newObject)
        {
            if (PhotonCrowdManager.Instance != null)
            {
                if (Instance.debug)
                    Debug.Log("Identify " + newObject.id + " / " + newObject.prefabId);
                PhotonCrowdManager.Instance.photonView.RPC("Identify", PhotonTargets.Others, newObject.id, newObject.prefabId.ToString(), newObject.transform.position, newObject.transform.eulerAngles);
            }
        }

        /// <summary>
        /// Same message as Identify, but sent to one player only.
        /// </summary>
        public static void IdentifyToPlayer(PhotonPlayer player ,  PhotonObject newObject)
        {
            if (PhotonCrowdManager.Instance != null)
            {
                
                PhotonCrowdManager.Instance.photonView.RPC("Identify", player, newObject.id, newObject.prefabId.ToString(), newObject.transform.position, newObject.transform.eulerAngles);
            }
        }

        // Remove Photon objects from other players' scene to sync it
        public static void Remove(PhotonObject obj)
        {
            // OthersBuffered keeps the call on the server and replays it to players who join
            // later, so they also remove the object.
            if (PhotonCrowdManager.Instance != null)
            {
                PhotonCrowdManager.Instance.photonView.RPC("Remove", PhotonTargets.OthersBuffered, obj.id, obj.prefabId.ToString());

            }
        }




        /// <summary>
        /// Queues one character's full state for a single player, to be sent on the next flush.
        /// Hashtable.Add throws if the same ID is already queued for that player in the current
        /// batch. The array order must match the indices BulkSync reads.
        /// </summary>
        public static void SyncOrder(PhotonPlayer targetPlayer, int ID, Vector3 position, Quaternion rotation, Hashtable attributes, int level, string factionData, bool isDead, float moveSpeed, float turnSpeed, string lastHpInfluence, string target, string interact, Vector3 agentDestination)
        {

            if (PhotonNetwork.inRoom)
            {
                if (syncOrders.ContainsKey(targetPlayer))
                {
                    Hashtable content = syncOrders[targetPlayer] as Hashtable;
                    content.Add(ID, new object[] { position, rotation, attributes, level, factionData, isDead, moveSpeed, turnSpeed, lastHpInfluence, target, interact, agentDestination});
                }
                else
                {
                    Hashtable content = new Hashtable();
                    content.Add(ID, new object[] { position, rotation, attributes, level, factionData, isDead, moveSpeed, turnSpeed, lastHpInfluence, target, interact, agentDestination});
                    syncOrders.Add(targetPlayer, content);
                }

            }
        }

        /// <summary>
        /// Calls made outside a room are dropped. For example, two Move orders for unit 7 before a
        /// flush leave only the second payload in orders[(int)OrderType.Move][7].
        /// </summary>
        public static void Order(OrderType orderType, int unitID, params object[] data)
        {
            if (PhotonNetwork.inRoom)
            {
                // bulk orders by photon
                if (orders.ContainsKey((int)orderType))
                {
                    Hashtable ch = orders[(int)orderType] as Hashtable;
                    if (ch.ContainsKey(unitID))
                    {
                        ch[unitID] = data;
                    }
                    else
                    {
                        ch.Add(unitID, data);
                    }
                    
                }
                else
                {
                    Hashtable ch = new Hashtable();
                    ch.Add(unitID, data);
                    orders.Add((int)orderType, ch);
                }
            }
        }


        /// <summary>
        /// Photon callback; it wipes all static queues and records.
        /// </summary>
        void OnLeftRoom()
        {
            CleanUp();
        }

        void OnJoinedRoom()
        {

        }

        /// <summary>
        /// Only the master answers a new player. Each PhotonCharacter in spawned is sent keyed by
        /// its id as [prefab name, position, rotation, id, spawnPointId, spawn point view id]. That
        /// matches the args layout BulkSpawn reads.
        /// </summary>
        void OnPhotonPlayerConnected(PhotonPlayer player)
        {
            if (PhotonNetwork.isMasterClient)
            {
                var enu = spawned.GetEnumerator();
                var send = new ExitGames.Client.Photon.Hashtable();
                while (enu.MoveNext())
                {
                    // Strips the "|id" suffix, so "Goblin|12" becomes "Goblin", the name Spawn
                    // looks up in PrefabCache.
                    var key = enu.Current.Key.Split('|')[0];
                    
                    var ch = enu.Current.Value as PhotonCharacter;
                    if (ch != null)
                    {
                        send.Add(ch.id, new object[] { key, ch.transform.position, ch.transform.rotation, ch.id, ch.spawnPointId, (ch as PhotonNPC).spawnPoint.photonView.viewID});
                    }
                }

                Instance.photonView.RPC("BulkSpawn", player, send, spawnedItems, lastId);
                

                // Pending orders are flushed right after the snapshot instead of waiting for the
                // next timer tick.
                if (orders.Count > 0)
                {
                    photonView.RPC(BULK_ORDER, PhotonTargets.Others, orders);
                    orders.Clear();
                }
            }
        }

        /// <summary>
        /// Receiver side of the batched orders. Each order type has its own payload layout, decoded
        /// by the matching delegate, and types not listed in the switch are ignored.
        /// </summary>
        [PunRPC]
        private void BulkOrders(ExitGames.Client.Photon.Hashtable data)
        {
            var enu = data.GetEnumerator();
            while (enu.MoveNext())
            {
                OrderType orderType = (OrderType)enu.Current.Key;

                switch (orderType)
                {
                    case OrderType.Move:
                        {
                            // Move payload: Vector3 position, Vector3 rotation and float speed.
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate (PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log(string.Concat("Position ", o[0], " rotation ", o[1], " speed ", o[2], " / ", ch, " / Length: ", o.Length));
                                ch.UpdateMovement((Vector3)o[0], (Vector3)o[1], ((float)o[2]), true);
                            });

                        }
                        break;
                    case OrderType.Attribute:
                        {
                            // Attribute payload: string, float, float and int, passed to
                            // AttributeChange in that order.
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate (PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log(string.Concat("Attribute ", o[0], " consumable ", o[1], " bonus ", o[2], " / Length: ", o.Length));
                                ch.AttributeChange(((string)o[0]), ((float)o[1]), ((float)o[2]), (int)o[3]);
                            });
                        }
                        break;
                    case OrderType.Target:
                        {
                            // An empty or null payload clears the target; otherwise o[0] is the
                            // target's string id.
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate (PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log("Target " + o[0]);
                                if (o == null || o.Length == 0)
                                {
                                    ch.ClearTarget();
                                }
                                else
                                {
                                    ch.SetTarget((string)o[0]);
                                }
                            });
                        }
                        break;
                    case OrderType.Interact:
                        {
                            // Follows the same rule as Target: an empty payload stops interacting.
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate (PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log("Interact " + o[0]);
                                if (o == null || o.Length == 0)
                                {
                                    ch.StopInteract();
                                }
                                else
                                {
                                    ch.SetInteract((string)o[0]);
                                }
                            });
                        }
                        break;

                    case OrderType.Death:
                        {
                            // Death and Restore both carry a Vector3 position and a Quaternion
                            // rotation.
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate (PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log("Death " + ch);
                                ch.ActorDeath((Vector3)o[0], (Quaternion)o[1]);
                            });
                        }
                        break;
                    case OrderType.Restore:
                        {
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate(PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log("Restore " + ch);
                                ch.ActorRestore((Vector3)o[0], (Quaternion)o[1]);
                            });
                        }
                        break;

                    case OrderType.Skill:
                        {
                            // Skill payload: a skill string and a float.
                            ProcessOrder(orderType, enu.Current.Value as ExitGames.Client.Photon.Hashtable, delegate (PhotonCharacter ch, object[] o)
                            {
                                if (debug)
                                    Debug.Log(string.Concat("Skill ", o[0], " / ", ch));
                                ch.DoSkill((string)o[0], (float)o[1]);
                            });
                        }
                        break;
                }
                

            }

        }

        /// <summary>
        /// Resolves each unit id with PhotonObject.FindById. Ids with no matching PhotonCharacter
        /// on this client are skipped, so orders for units not yet spawned here are lost.
        /// </summary>
        void ProcessOrder(OrderType order, Hashtable content, System.Action<PhotonCharacter, object[]> callback)
        {
            if (debug)
                Debug.Log(string.Concat("ProcessOrder ", order, " / ", content));

            var en =content.GetEnumerator();

            while (en.MoveNext())
            {
                var ch = PhotonObject.FindById((int)en.Current.Key) as PhotonCharacter;
                if (debug)
                    Debug.Log(string.Concat("Order ", order, " id ", en.Current.Key, " / ", ch));
                if (ch != null)
                {
                    var o = en.Current.Value as object[];
                    if (callback != null)
                    {
                        callback(ch, o);
                    }
                }
            }
        }


        /// <summary>
        /// Builds a networked object from PhotonNetwork.PrefabCache and sets its id before its
        /// position, so every client shares the same id. It tracks the object in spawned until it
        /// is destroyed.
        /// </summary>
        [PunRPC]
        void Spawn(bool isNew, string prefabName, Vector3 position, Quaternion rotation, int uniqueId, object[] data)
        {
            GameObject foundObject = null;
            PhotonNetwork.PrefabCache.TryGetValue(prefabName, out foundObject);

            GameObject pObj = Instantiate(foundObject);
            pObj.GetComponent<PhotonObject>().id = uniqueId;
            if (pObj.GetComponent<PhotonCharacter>())
            {
                pObj.GetComponent<PhotonCharacter>().firstUpdate = true;
            }
            pObj.transform.position = position;

            pObj.transform.rotation = rotation;

            if (debug)
                Debug.LogFormat("**PhotonCrowdManager: Instantiate {0} on position {1} with id {2} ", prefabName, position, uniqueId, pObj);

            var destroyHandler = pObj.GetComponent<DestroyListener>();
            if (destroyHandler == null)
            {
                destroyHandler = pObj.AddComponent<DestroyListener>();

            }
            destroyHandler.onDestroy.AddListener(delegate ()
            {
                
                // Removes the entry with the same key format used in the Add below.
                spawned.Remove(prefabName + "|" + uniqueId);
            });

            // Dictionary.Add throws if the same prefab and id are spawned twice on this client.
            spawned.Add(prefabName + "|" + uniqueId, pObj.GetComponent<PhotonObject>());

            // data[0] is the spawn point id, and data[1] is the view id that PhotonSpawnPoint.Get
            // uses to find the spawn point for NPC setup.
            if (data != null && data.Length > 0)
            {
                int sp = (int)data[0];
                int vid = (int)data[1];

                pObj.GetComponent<PhotonObject>().spawnPointId = sp;

                if (pObj.GetComponent<PhotonNPC>())
                {
                    PhotonSpawnPoint.Get(vid).SetupNPC(pObj.GetComponent<PhotonNPC>(),sp,uniqueId);
                }
            }

            // Sends the OnPhotonInstantiate message with the master client as sender, so
            // components run the same code as for a PUN instantiation.
            pObj.SendMessage(PhotonNetworkingMessage.OnPhotonInstantiate.ToString(), new PhotonMessageInfo(PhotonNetwork.masterClient,(int)PhotonNetwork.time,null), SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Finds the local copy by its instance id string and overwrites its transform and network
        /// id. Nothing happens if no such object exists.
        /// </summary>
        [PunRPC]
        public void Identify(int newId, string instanceId, Vector3 position, Vector3 rotation)
        {
            if (debug)
                Debug.Log("Remote Identify " + newId + " / " + instanceId);
            PhotonObject obj = PhotonObject.FindInstanceById(instanceId);
            if (obj != null)
            {
                obj.transform.position = position;
                obj.transform.eulerAngles = rotation;

                obj.id = newId;

            }
        }

        /// <summary>
        /// Looks the object up by network id first, and by instance id string only when that fails.
        /// </summary>
        [PunRPC]
        void Remove(int id, string prefabId)
        {

            var obj = PhotonObject.FindById(id);

            if (obj != null)
            {
                Destroy(obj.gameObject);
            }
            else
            {
                obj = PhotonObject.FindInstanceById(prefabId);
                if (obj != null)
                    Destroy(obj.gameObject);
            }
            if(debug)
            Debug.Log("Remove PhotonObject " + id + " / " + prefabId + " / object " + obj, gameObject);
        }

        [PunRPC]
        void DropLoot(string loot, Vector3 position, string prefabId)
        {
            // An empty prefabId skips the lookup, and the loot then drops with no source object.
            PhotonObject obj = string.IsNullOrEmpty(prefabId) ? null : PhotonObject.FindInstanceById(prefabId);
            if (!plyGame.LootAsset.Instance.DropLoot(loot, position, obj == null ? null : obj.gameObject))
            {
                Debug.Log("Error while trying to create loot drops.");
            }

        }

        [PunRPC]
        void DropLootToPlayerBag(string loot, string prefabId)
        {
            PhotonObject obj = PhotonObject.FindInstanceById(prefabId);

            // A failed drop is only logged; nothing retries it.
            if (!plyGame.LootAsset.Instance.DropLootToPlayerBag(loot, obj == null ? null : obj.gameObject))
            {
                Debug.Log("Error while trying to create loot drops.");
            }

        }

        /// <summary>
        /// Removes the item record and destroys the local object with that id. Unity's bool
        /// conversion also treats an already-destroyed object as absent.
        /// </summary>
        [PunRPC]
        void DoDestroyItem(int uniqueId)
        {

            if (spawnedItems.ContainsKey(uniqueId))
            {
                spawnedItems.Remove(uniqueId);
            }

            PhotonObject obj = PhotonObject.FindById(uniqueId);
            if (obj)
            {
                Destroy(obj.gameObject);
            }
            
        }

        [PunRPC]
        void DoCreateItem(
            int uniqueId,
            string itemPrefabId,
            Vector3 pos,
            Quaternion rot,
            Vector3 fwd,
            bool dropEffect,
            bool useRigidbody,
            int delayCounter
            
            
        )
        {
            plyGame.Item item = null;
            // The longer CreateItem overload is used only when a drop effect or rigidbody is
            // wanted; otherwise the plain ground placement is used.
            if (dropEffect || useRigidbody)
            {
                // createitem with custom rigidbody behaviour
                item = plyGame.Item.CreateItem(
                    new plyCommon.UniqueID(itemPrefabId),
                    plyGame.Item.ItemLocation.Ground,
                    pos, rot,
                    null,
                    dropEffect,
                    fwd,
                    delayCounter,
                    useRigidbody
                );
                
            }
            else
            {
                // createitem default
                item = plyGame.Item.CreateItem(
                    new plyCommon.UniqueID(itemPrefabId),
                    plyGame.Item.ItemLocation.Ground,
                    pos, rot,
                    null
                );
            }
            // Gives the created item the network id shared by all clients, so later DoDestroyItem
            // calls find it.
            item.GetComponent<PhotonObject>().id = uniqueId;
        }

        [PunRPC]
        void DoRegisterOwner(int owner, string itemPrefabId)
        {
            // owner is a Photon actor number. TagObject yields null if it is not a
            // PhotonCharacter, and the indexer throws if itemPrefabId is not a key in spawned.
            spawned[itemPrefabId].owner = PhotonPlayer.Find(owner).TagObject as PhotonCharacter;
        }

        [PunRPC]
        void DoUnRegisterOwner(string itemPrefabId)
        {
            spawned[itemPrefabId].owner = null;
        }

        /// <summary>
        /// Applies the master's snapshot to a newly joined client. The id counter is adopted first,
        /// then characters and items are created, and finally the local item record is replaced by
        /// the received table.
        /// </summary>
        [PunRPC]
        void BulkSpawn(ExitGames.Client.Photon.Hashtable data, ExitGames.Client.Photon.Hashtable itemsData, int lId)
        {
            lastId = lId;
            var enu = data.GetEnumerator();

            if (debug)
                Debug.Log("BulkSpawn " + data.Count);
            while (enu.MoveNext())
            {
                var args = enu.Current.Value as object[];
                // Rebuilds Spawn's data array from args[4] (spawn point id) and args[5] (spawn
                // point view id).
                Spawn(false, (string)args[0],(Vector3)args[1],(Quaternion)args[2],(int)args[3], new object[] { (int)args[4], (int)args[5] });

            }

            enu = itemsData.GetEnumerator();

            if (debug)
                Debug.Log("BulkSpawnItems " + itemsData.Count);
            while (enu.MoveNext())
            {
                var args = enu.Current.Value as ExitGames.Client.Photon.Hashtable;

                // Replayed items pass false for the drop effect, so existing loot appears without
                // its drop animation.
                DoCreateItem((int)args["uid"], (string)args["id"], (Vector3)args["p"], (Quaternion)args["r"], (Vector3)args["f"], false, (bool)args["ur"], (int)args["dc"]);

            }

            spawnedItems = itemsData;
        }

        /// <summary>
        /// Applies per-player state sync. Each unit id maps to the 12-element array built in
        /// SyncOrder, and ids with no local character are skipped.
        /// </summary>
        [PunRPC]
        void BulkSync(ExitGames.Client.Photon.Hashtable data)
        {
            var enu = data.GetEnumerator();

            if (debug)
                Debug.Log("BulkSync " + data.Count);
            while (enu.MoveNext())
            {
                var ch = PhotonObject.FindById((int)enu.Current.Key) as PhotonCharacter;
                if (debug)
                    Debug.Log(string.Concat("BulkSync id ", enu.Current.Key, " / ", ch));
                if (ch != null)
                {
                    var args = enu.Current.Value as object[];
                    if (debug)
                        Debug.Log(string.Concat("BulkSync destination ", args[0], " speed ", args[1]));
                    // args as { position, rotation, attributes, level, factionData, isDead, moveSpeed, turnSpeed, lastHpInfluence, target, interact, agentDestination}
                    ch.CharacterSync(true, (Vector3)args[0], (Quaternion)args[1], (Hashtable)args[2],(int)args[3],(string)args[4],(bool)args[5],(float)args[6],(float)args[7],(string)args[8],(string)args[9],(string)args[10], (Vector3)args[11]);
                }
            }
        }
    }
}
