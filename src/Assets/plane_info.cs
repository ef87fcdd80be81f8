/*
 * Data for one plane: player name, hit points, two death flags, and links to a player_manager and
 * a cam_sys.
 */
using UnityEngine;

public class plane_info : MonoBehaviour {
    public string player_name;
    public int max_hp, plane_hp;
    public bool dead, client_dead;
    public player_manager player_manager;
    public cam_sys cam_sys;
}
