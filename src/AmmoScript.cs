/*
 * Moves a projectile straight ahead at speed and removes it after three seconds. It is tinted in
 * Start by colour name; unmatched names leave the material as is. On touching an Enemy, only the
 * local copy (isNetwork false) sends a Hit RPC to all clients and records a hit on the owner's
 * GamePlayer. Every copy then destroys itself. Expiry and walls go through Destr, which records a
 * miss for the local copy. A critical shot sends doubled damage with its flag true, e.g. 10
 * becomes 20.
 */
using UnityEngine;

public class AmmoScript : Photon.MonoBehaviour {
    public bool isNetwork;
    public float speed;
    public float damage;
    public string color;
    float timer = 3f;
    [Header("Perk")]
    public bool critical;
    public bool ignoreShield;
    [Header("Owner info")]
    public GameObject owner;
    public string nick;
    public int id;
    void Awake () {
    }
    void Start () {
        if(color=="yellow")transform.GetComponent<Renderer>().material.SetColor("_TintColor", Color.yellow);
        else if(color=="green")transform.GetComponent<Renderer>().material.SetColor("_TintColor", Color.green);
        else if(color=="red")transform.GetComponent<Renderer>().material.SetColor("_TintColor", Color.red);
        else if(color=="cyan")transform.GetComponent<Renderer>().material.SetColor("_TintColor", Color.cyan);
        else if(color=="white")transform.GetComponent<Renderer>().material.SetColor("_TintColor", Color.white);
    }
    void Update () {
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
        // Counts down in seconds of frame time, so the shot lives about three seconds whatever the
        // frame rate.
        if(timer>0)timer -= 1f*Time.deltaTime;
        else Destr();
    }
    void OnTriggerEnter(Collider other){
        if(other.tag=="Enemy"){
            if(!isNetwork){
				if(!critical)PhotonView.Get(other).photonView.RPC("Hit", PhotonTargets.All, damage, nick, id, false, ignoreShield, transform.rotation);
				else PhotonView.Get(other).photonView.RPC("Hit", PhotonTargets.All, (damage*2f), nick, id, true, ignoreShield, transform.rotation);
                owner.GetComponent<GamePlayer>().SetAccuracy("Hit");
            }
            // Destroy is called directly rather than through Destr, so a hit is not also counted
            // as a miss.
            Destroy(gameObject);
        }else if(other.tag=="Wall"){
            Destr();
        }
    }
    public void Destr(){
        if(!isNetwork)owner.GetComponent<GamePlayer>().SetAccuracy("Miss");
        Destroy(gameObject);
    }
}
