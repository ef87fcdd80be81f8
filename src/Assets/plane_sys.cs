/*
 * Data for a plane's speed, rotation and energy, with links to its three weapon scripts.
 */
using UnityEngine;

public class plane_sys : MonoBehaviour {
    public machinegun_sys machinegun_sys;
    public shootgun_sys shootgun_sys;
    public sniper_sys sniper_sys;
    public float plane_speed, plane_rot, plane_enegy_max, plane_enegy_speed, plane_enegy;
}
