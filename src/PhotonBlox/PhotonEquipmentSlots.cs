/*
 * Mirrors the local player's equipment onto every other client over Photon RPCs. On the owning
 * client, plyBlox equip and unequip events become DoEquip and DoUnEquip calls to the other
 * clients, and the matching UnityEvents fire locally, with the equip event delayed to the end of
 * the frame. When a player joins, the owner sends that player a snapshot that maps each slot to a
 * prefab id, plus encoded local variables for non-stackable items. SyncEquipment on the receiving
 * side destroys the current equipped objects and rebuilds each slot through LoadItemToEquipSlot.
 * Remote copies ignore equip RPCs on the owning client because it has already applied them
 * locally.
 */
using System;
using System.Linq;
using plyBloxKit;
using plyGame;
using UnityEngine;
using plyCommon;

namespace PhotonBlox
{
    [RequireComponent(typeof(plyBlox))]
    [RequireComponent(typeof(EquipmentSlots))]
    public class PhotonEquipmentSlots : MonoBehaviour
    {
        public bool debug = false;
        private PhotonView photonView;
        private EquipmentSlots mEquip;
        public EquipmentSlots equipment
        {
            get
            {
                if (mEquip == null) mEquip = GetComponent<EquipmentSlots>();
                return mEquip;
            }
        }

        private plyBlox mBlox;
        public plyBlox plyBlox
        {
            get
            {
                if (mBlox == null) mBlox = GetComponent<plyBlox>();
                return mBlox;
            }
        }

        /// <summary>
        /// These strings are compared against plyBlox event names and are the same values that
        /// ItemClass and PhotonObject listen for.
        /// </summary>
        public const string ON_EQUIP_EVENT      = "On Equip Item";
        public const string ON_UNEQUIP_EVENT    = "On UnEquip Item";
        private const string EQUIPPED           = "Equipped Items";
        private const string EQUIP_S            = "EquipSlot ";
        private const string ITEM               = "item";
        private const string PI                 = "PI.";

        /// <summary>
        /// Passed by name to EquipmentSlots.StartCoroutine, so it must match a coroutine method on
        /// that component exactly as spelled.
        /// </summary>
        private const string TRIGGER            = "TriggeEquipEvent";
        /// <summary>
        /// RPC names that must match the [PunRPC] methods below.
        /// </summary>
        private const string SYNC               = "SyncEquipment";
        private const string EQUIP              = "DoEquip";
        private const string UNEQUIP            = "DoUnEquip";

        [Serializable]
        public class OnItemEvent : UnityEngine.Events.UnityEvent<Item>
        {

        }

        public OnItemEvent onEquipEvent = new OnItemEvent();
        public OnItemEvent onUnequipEvent = new OnItemEvent();
        /// <summary>
        /// One WaitForEndOfFrame instance, reused by every DoEvent call.
        /// </summary>
        WaitForEndOfFrame wfeof = new WaitForEndOfFrame();

        private void Awake()
        {
            PhotonBloxUtils.CacheTarget(gameObject);
        }

        void Start()
        {
            photonView = PhotonView.Get(gameObject);
            if (debug)
                Debug.Log("PhotonEquipmentSlots plyBlox " + plyBlox + " / photonView.isMine " + photonView.isMine);

            // Only the owner subscribes, so remote copies never send RPCs; OnDestroy removes the
            // listener in either case.
            if (photonView.isMine)
            {
                plyBlox.onBloxEvent.AddListener(OnBloxEvent);
            }
        }

        private void OnDestroy()
        {
            plyBlox.onBloxEvent.RemoveListener(OnBloxEvent);
        }

        void OnBloxEvent(plyEvent ev)
        {
            if (debug)
                Debug.Log("PhotonEquipmentSlots OnBloxEvent " + ev.name);

            if (ev.name == ON_EQUIP_EVENT && photonView.isMine)
            {
                var item = ev.GetTempVarValue(ITEM) as Item;
                if(debug)
                    Debug.Log("Item " + item.def.screenName  + " / " + ItemsAsset.Instance.GetDefinitionIdx(item.prefabId));
                // Sends the prefab id as a string along with the slot; receivers rebuild the item
                // from its definition in DoEquip.
                photonView.RPC(EQUIP, PhotonTargets.Others, item.prefabId.ToString(), item.equipSlot);
                // The equip callback waits until the end of the frame through DoEvent, while the
                // unequip callback below is invoked at once.
                if (onEquipEvent != null)
                    StartCoroutine(DoEvent(onEquipEvent, item));
            }

            if (ev.name == ON_UNEQUIP_EVENT && photonView.isMine)
            {
                var item = ev.GetTempVarValue(ITEM) as Item;
                photonView.RPC(UNEQUIP, PhotonTargets.Others, item.equipSlot);
                if (onUnequipEvent != null)
                    onUnequipEvent.Invoke(item);
            }
        }

        private System.Collections.IEnumerator DoEvent(OnItemEvent ev, Item item)
        {
            yield return wfeof;
            if (ev != null)
                ev.Invoke(item);
        }

        /// <summary>
        /// Spawns an item from its definition into a slot and records it in equipment.items. It
        /// returns null if the definition is missing or the slot index is outside equipSlots; with
        /// 5 slots, slot 5 is rejected. The item is placed at the pose of the first child tagged
        /// "EquipSlot " plus the slot name. If no such child exists, it goes under an "Equipped
        /// Items" child, which is created on demand, at the world origin.
        /// </summary>
        EquipmentSlots.EquippedItem LoadItemToEquipSlot(Item itemPrefab, int slot)
        {
            if (itemPrefab == null)
            {
                Debug.LogWarning("[EquipmentSlots] Load error: Item definition could not be found.");
                return null;
            }
            if (slot < 0 || slot >= ItemsAsset.Instance.equipSlots.Count())
            {
                Debug.LogWarning("[EquipmentSlots] Load error: Equip slot " + slot + " does not exist.");
                return null;
            }
            EquipmentSlots.EquippedItem iib = new EquipmentSlots.EquippedItem();
            iib.slot = slot;

            Transform slotTransform = gameObject.transform.GetFirstChildWithTag(EQUIP_S + ItemsAsset.Instance.equipSlots[slot]);

            if (slotTransform == null)
            {
                iib.item = Item.CreateItem(itemPrefab.prefabId, Item.ItemLocation.Empty, Vector3.zero, Quaternion.identity);
                if (slotTransform == null)
                {
                    slotTransform = gameObject.transform.Find(EQUIPPED);
                    if (slotTransform == null)
                    {
                        GameObject go = new GameObject(EQUIPPED);
                        slotTransform = go.transform;
                        slotTransform.parent = gameObject.transform;
                    }
                }

                iib.item.transform.parent = slotTransform;
                iib.item.transform.position = Vector3.zero;
            }
            else
            {
                iib.item = Item.CreateItem(itemPrefab.prefabId, Item.ItemLocation.Empty, slotTransform.position, slotTransform.rotation);
                iib.item.transform.parent = slotTransform;
            }
            // After recording the item, the equip trigger coroutine on EquipmentSlots receives the
            // slot, item and this object as owner.
            equipment.items.Add(iib);
            var m = new EventHandler_Item.Message() { slot = slot, item = iib.item, owner = gameObject };
            equipment.StartCoroutine(TRIGGER, m);

            return iib;
        }

        void OnPhotonPlayerConnected(PhotonPlayer player)
        {
            if (photonView.isMine)
            {
                if (debug)
                    Debug.Log("OnPhotonPlayerConnected equipment.items.Count " + equipment.items.Count);

                // Nothing is sent when no items are equipped.
                if (equipment.items.Count > 0)
                {
                    ExitGames.Client.Photon.Hashtable data = new ExitGames.Client.Photon.Hashtable();
                    ExitGames.Client.Photon.Hashtable bagData = new ExitGames.Client.Photon.Hashtable();

                    for (int i = 0; i < equipment.items.Count; i++)
                    {
                        if (debug)
                            Debug.Log("OnPhotonPlayerConnected i " + i + "  item " + equipment.items[i].item.prefabId + " / slot " + equipment.items[i].slot + "/ stack " + equipment.items[i].item.maxStack + " / blox " + equipment.items[i].item.blox);

                        // Keys are slot ints and values are prefab id strings, which is the shape
                        // SyncEquipment checks for before using an entry.
                        data.Add(equipment.items[i].slot, equipment.items[i].item.prefabId.ToString());
                        // Only single-stack items with a blox send their encoded local variables,
                        // keyed by the same slot, and only when the encoding is not empty.
                        if (equipment.items[i].item.maxStack <= 1)
                        {
                            if (equipment.items[i].item.blox != null)
                            {
                                string varData = equipment.items[i].item.blox.EncodeLocalVariables(false);
                                if (!string.IsNullOrEmpty(varData))
                                {
                                    bagData.Add(equipment.items[i].slot, varData);
                                }
                            }
                        }
                    }

                    // Sent only to the player who just connected.
                    photonView.RPC(SYNC, player, data, bagData);
                }
            }
        }

        [PunRPC]
        private void SyncEquipment(ExitGames.Client.Photon.Hashtable equipped, ExitGames.Client.Photon.Hashtable bagData)
        {
            if (debug)
                Debug.Log("equipped " + equipped.Count);
            // Tears down the existing equipped objects, through Item.ItemPool when one is set,
            // with persistDestroyedState turned off first, and then replaces the list with an
            // empty one.
            for (int i = 0, iMax = equipment.items.Count; i < iMax; i++)
            {
                var item = equipment.items[i];
                if (item != null)
                {
                    if (item.item != null)
                    {
                        if (item.item.persistObj)
                            item.item.persistObj.persistDestroyedState = false;
                        if (Item.ItemPool != null)
                            Item.ItemPool.Destroy(item.item.gameObject);
                        else
                            UnityEngine.Object.Destroy(item.item.gameObject);
                    }
                }
            }
            equipment.items = new System.Collections.Generic.List<EquipmentSlots.EquippedItem>();

            foreach (System.Collections.DictionaryEntry data in equipped)
            {
                // Entries whose key is not an int or whose value is not a string are skipped.
                if (!(data.Key is int) || !(data.Value is string))
                    continue;
                var item = ItemsAsset.Instance.GetDefinition(new UniqueID((string)data.Value));
                int slot = (int)data.Key;

                var iib = LoadItemToEquipSlot(item, slot);
                

                if (debug)
                    Debug.Log("iib " + iib + " / it " + item + " / slot " + slot);
                if (iib != null)
                {
                    if (debug)
                        Debug.Log("iib.item.maxStack " + iib.item.maxStack);
                    // Local variables are restored only for single-stack items that have a string
                    // payload under the same slot and a blox to decode it into.
                    if (iib.item.maxStack <= 1)
                    {
                        if (debug)
                            Debug.Log("iequipKey " + slot + " / bagData.ContainsKey " + (bagData != null && bagData.ContainsKey(slot)));
                        if (bagData != null && bagData.ContainsKey(slot) && bagData[slot] is string)
                        {
                            string varData = (string)bagData[slot];

                            if (debug)
                                Debug.Log("iib.item.blox " + iib.item.blox + " / varData " + varData);

                            if (iib.item.blox != null)
                            {
                                iib.item.blox.DecodeLocalVariables(varData);
                            }
                        }
                    }
                }
            }
        }

        [PunRPC]
        public void DoEquip(string itemId, int slot)
        {
            // The owner ignores this because it already equipped the item locally; other clients
            // equip from the definition with the drop option Nothing.
            if (photonView.isMine)
                return;

            if (debug)
                Debug.Log("Remote EquipItem " + itemId + " / " + slot);
            Item item = ItemsAsset.Instance.GetDefinition(new UniqueID(itemId));
            equipment.EquipItem(item, slot, false, ItemBag.ItemDropOption.Nothing);
        }

        [PunRPC]
        public void DoUnEquip(int slot)
        {
            // Skipped on the owner for the same reason as DoEquip.
            if (photonView.isMine)
                return;

            if (debug)
                Debug.Log("Remote UnEquipItem slot " + slot);
            equipment.UnEquipItem(slot, ItemBag.ItemDropOption.Nothing);
        }

    }
}
