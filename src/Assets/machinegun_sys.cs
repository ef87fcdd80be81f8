/*
 * Plain data: a machine gun's player name, damage and heat values.
 */
using UnityEngine;

public class machinegun_sys : MonoBehaviour {
    public string playername;
    public int machinegun_damage;
    public float machinegun_coolspeed, machinegun_overheat_count;
}
