/*
 * Makes a scene object a networked pickup, and only the Photon master client decides whether it is
 * collected. In Start, each client adds the object to the LevelEngine on "_ENGINE_" and raises its
 * allItems count. When a Player-tagged collider enters the trigger, the master sends PickUpItem
 * with the item's name to the player's PhotonView, then Pick to the item's own view, both relayed
 * to all clients via the server. Pick removes the object from LevelEngine.itemInScene, counts it
 * in pickItems and destroys it on each client; the Destroy RPC does the same removal without
 * counting.
 */
using UnityEngine;

public class PickupItems : MonoBehaviour
{
    /// <summary>
    /// Dollar and the two ammo kinds are handed over with no inventory check, while hp1, hp2, hp3,
    /// water and apple each need a free bag slot.
    /// </summary>
    public enum Type { dollar, hp1, hp2, hp3, water, shotgunAmmo, automatAmmo, apple }
    public Type type;

    /// <summary>
    /// Set only on the master once it has sent the pickup RPCs, so further trigger hits before Pick
    /// destroys the object cannot send them a second time.
    /// </summary>
    private bool pick;

    private void Start()
    {
        // Start runs locally on every peer, so each client's LevelEngine lists this object until
        // Pick or Destroy removes it.
        GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().itemInScene.Add(gameObject);
        GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().allItems++;
    }

    void OnTriggerEnter(Collider other)
    {
        if(!pick)
        {
            if(other.tag == "Player")
            {
                if(type == Type.dollar)
                {
                    // Only the master client acts here, so a single peer decides each pickup; on
                    // other clients this trigger does nothing.
                    if(PhotonNetwork.isMasterClient)
                    {
                        // AllViaServer relays through the server to every client including the
                        // sender, and both RPCs take that route, so PickUpItem is sent ahead of
                        // Pick.
                        PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "Dollar");
                        PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                        pick = true;
                    }
                }
                if(type == Type.shotgunAmmo)
                {
                    if (PhotonNetwork.isMasterClient)
                    {
                        PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "ShotgunAmmo");
                        PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                        pick = true;
                    }
                }
                if(type == Type.automatAmmo)
                {
                    if (PhotonNetwork.isMasterClient)
                    {
                        PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "AutomatAmmo");
                        PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                        pick = true;
                    }
                }
                if(type == Type.hp1)
                {
                    Inventory inv = other.GetComponent<Inventory>();
                    if (PhotonNetwork.isMasterClient)
                    {
                        // A bag with zero slots counts as full, so this case shows the same
                        // message as a full bag.
                        if(inv.currSlots != 0)
                        {
                            // Room is left while busySlots is below currSlots: with currSlots 4,
                            // busySlots 3 takes the item but busySlots 4 does not.
                            if (inv.busySlots < inv.currSlots)
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "HP1");
                                PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                                pick = true;
                            }
                            else
                            {
                                // Here pick stays false and the item remains, so entering the
                                // trigger again later retries once a slot has been freed.
                                PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                            }
                        }
                        else
                        {
                            PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                        }
                    }
                }
                // Same slot check as hp1, sending "HP2".
                if(type == Type.hp2)
                {
                    Inventory inv = other.GetComponent<Inventory>();
                    if (PhotonNetwork.isMasterClient)
                    {
                        if (inv.currSlots != 0)
                        {
                            if (inv.busySlots < inv.currSlots)
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "HP2");
                                PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                                pick = true;
                            }
                            else
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                            }
                        }
                        else
                        {
                            PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                        }
                    }
                }
                // Same slot check as hp1, sending "HP3".
                if(type == Type.hp3)
                {
                    Inventory inv = other.GetComponent<Inventory>();
                    if (PhotonNetwork.isMasterClient)
                    {
                        if (inv.currSlots != 0)
                        {
                            if (inv.busySlots < inv.currSlots)
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "HP3");
                                PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                                pick = true;
                            }
                            else
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                            }
                        }
                        else
                        {
                            PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                        }
                    }
                }
                // Same slot check as hp1, sending "Water".
                if(type == Type.water)
                {
                    Inventory inv = other.GetComponent<Inventory>();
                    if (PhotonNetwork.isMasterClient)
                    {
                        if (inv.currSlots != 0)
                        {
                            if (inv.busySlots < inv.currSlots)
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "Water");
                                PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                                pick = true;
                            }
                            else
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                            }
                        }
                        else
                        {
                            PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                        }
                    }
                }
                // Same slot check as hp1, sending "Apple".
                if(type == Type.apple)
                {
                    Inventory inv = other.GetComponent<Inventory>();
                    if (PhotonNetwork.isMasterClient)
                    {
                        if (inv.currSlots != 0)
                        {
                            if (inv.busySlots < inv.currSlots)
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("PickUpItem", PhotonTargets.AllViaServer, "Apple");
                                PhotonView.Get(gameObject).photonView.RPC("Pick", PhotonTargets.AllViaServer);
                                pick = true;
                            }
                            else
                            {
                                PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                            }
                        }
                        else
                        {
                            PhotonView.Get(other.gameObject).photonView.RPC("ShowBagFullInfo", PhotonTargets.All);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs on every client through the RPC sent in OnTriggerEnter, keeping each peer's itemInScene
    /// list and pickItems count in step before the object is removed.
    /// </summary>
    [PunRPC]
    public void Pick()
    {
        GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().itemInScene.Remove(gameObject);
        GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().pickItems++;
        // Because of its argument this call binds to Unity's Object.Destroy overload, not to the
        // parameterless Destroy RPC below.
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the item the way Pick does but leaves pickItems unchanged, so the object disappears
    /// without counting as collected.
    /// </summary>
    [PunRPC]
    public void Destroy()
    {
        GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().itemInScene.Remove(gameObject);
        Destroy(gameObject);
    }
}
