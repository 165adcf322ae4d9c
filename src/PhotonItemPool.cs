/*
 * Item pool that creates items through PhotonNetwork.Instantiate using the prefab's name, so each
 * prefab must be loadable by that name under PUN. Destroy removes the object over the network only
 * on the client that owns it and does nothing elsewhere.
 */
using plyGame;
using UnityEngine;

public class PhotonItemPool : IplyPool
{

    private PhotonItemPool() { }

    public GameObject Instantiate(GameObject prefab)
    {
        GameObject go = PhotonNetwork.Instantiate(prefab.name, Vector3.zero, Quaternion.identity, 0);
        Debug.Log("Photon Item instantiate " + go);
        return go;
    }

    public GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = PhotonNetwork.Instantiate(prefab.name, position, rotation, 0);
        Debug.Log("Photon Item instantiate " + go);
        return go;
    }

    public void Destroy(GameObject gameObject)
    {
        // Clients that do not own the object skip the destroy.
        if (PhotonView.Get(gameObject).isMine)
        {
            Debug.Log("Photon Item Destroy " + gameObject);
            PhotonNetwork.Destroy(gameObject);
        }
    }
}
