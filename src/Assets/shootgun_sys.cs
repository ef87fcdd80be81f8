/*
 * Plain data: a shotgun's player name, damage and reload times.
 */
using UnityEngine;

public class shootgun_sys : MonoBehaviour {
    public string playername;
    public int shootgun_damage;
    public float shootgun_reload_max, shootgun_reload;
}
