/*
 * Plain data: a sniper gun's player name, damage and reload times.
 */
using UnityEngine;

public class sniper_sys : MonoBehaviour {
    public string playername;
    public int sniper_damage;
    public float sniper_reload_max, sniper_reload;
}
