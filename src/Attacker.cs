/*
 * Serializable record of a damage source: nick, id and amount dealt.
 */
using UnityEngine;
[System.Serializable]
public class Attacker
{
    public string nick;
    public int id;
    public float damage;
}
