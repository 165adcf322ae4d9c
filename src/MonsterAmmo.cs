using UnityEngine;

// A monster's shot (Enemy.distanceBullet): flies forward; the master's own copy hits the first player it meets.
public class MonsterAmmo : MonoBehaviour
{
	public bool isNetwork;
	public float speed = 10f;
	public float damage;
	float timer = 3f;

	void Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
		if (timer > 0)
			timer -= Time.deltaTime;
		else
			Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if (!isNetwork)
				PhotonView.Get(other).RPC("Hit", PhotonTargets.AllViaServer, damage, false);
			Destroy(gameObject);
		}
		else if (other.tag == "Wall")
		{
			Destroy(gameObject);
		}
	}
}
