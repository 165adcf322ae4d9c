/*
 * Marks a place where a networked object is spawned after a delay. In the Scene view it is drawn
 * as a red (monster) or yellow (items) sphere sized by its SphereCollider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public Type type;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartSpawn(string m, float t)
    {
        // Note the order swap: the coroutine takes the delay first and the prefab name second.
        StartCoroutine(Spawn(t, m));
    }

    IEnumerator Spawn(float timer, string mob)
    {
        yield return new WaitForSeconds(timer);

        // Every client waits, but only the master client creates the object, so each call yields
        // one networked instance at this point's position and rotation.
        if (PhotonNetwork.isMasterClient)
        {
            GameObject obj = PhotonNetwork.Instantiate(mob, transform.position, transform.rotation, 0, null);
        }
    }

    private void OnDrawGizmos()
    {
        if (type == Type.monster)
        {
            // A filled sphere at 0.3 alpha is drawn with a fully opaque outline of the same
            // radius.
            Color color = Color.red;
            color.a = 0.3f;
            Gizmos.color = color;
            Gizmos.DrawSphere(transform.position, this.GetComponent<SphereCollider>().radius);
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, this.GetComponent<SphereCollider>().radius);
        } else if (type == Type.items)
        {
            Color color = Color.yellow;
            color.a = 0.3f;
            Gizmos.color = color;
            Gizmos.DrawSphere(transform.position, this.GetComponent<SphereCollider>().radius);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, this.GetComponent<SphereCollider>().radius);
        }
    }

    public enum Type
    {
        monster,
        items
    }
}
