/*
 * Keeps a live list of objects inside this trigger. It tracks Enemy-tagged objects by default, or
 * Player-tagged ones when enemyTrigger is set, adding them on enter and removing them on exit.
 */
using System.Collections.Generic;
using UnityEngine;
public class CircleTarget : MonoBehaviour {
    public bool enemyTrigger;
    public List<GameObject> mobs = new List<GameObject>();
    void OnTriggerEnter(Collider other) {
        if(!enemyTrigger){
            if (other.tag == "Enemy"){
                // List.Add allows repeats, so an object reported entering twice is listed twice.
                // Each exit removes only one entry.
                mobs.Add(other.gameObject);
            }
        }else{
            if(other.tag == "Player") {
                mobs.Add(other.gameObject);
            }
        }
    }
    void OnTriggerExit(Collider other) {
        if(!enemyTrigger){
            if (other.tag == "Enemy") {
                mobs.Remove(other.gameObject);
            }
        }else{
            if(other.tag == "Player") {
                mobs.Remove(other.gameObject);
            }
        }
    }
}
