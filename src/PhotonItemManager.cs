/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class PhotonItemManager : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
