/*
 * Serializable record pairing a nickname and id with a kill count.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveKiller
{
    public string NickName;
    public int id;
    public int kills;
}
