/*
 * Adds one list entry per call, player_name and grounp_name joined by a space; repeated calls add
 * duplicates.
 */
using UnityEngine;
using System.Collections;

public class score_manager : MonoBehaviour {
    public ArrayList player_list = new ArrayList();

    public void add_player(string player_name, string grounp_name){
        player_list.Add(player_name + " " + grounp_name);
    }
}
