/*
 * Shows one hangar plane at a time and moves it forward along local z while plane_fly is set.
 * change_plane activates only the chosen model, and plane_go starts the flight. reset_all_plane
 * stops the flight, puts every model back at local zero, shows airfield_ui's current plane again
 * and sets mainbar_ui.plane_ready.
 */
using UnityEngine;
using System.Collections;

// the hangar: one model a plane; the shown one takes off when a fight or mission starts
public class airfield_plane_manager : MonoBehaviour {
    public GameObject[] plane_all;
    public airfield_ui airfield_ui;
    public int cur_plane;
    public bool select_plane, plane_fly;
    public float timeleft, fly_speed = 5;

    public void Update(){
        if(plane_fly){
            Vector3 p = plane_all[cur_plane].transform.localPosition;
            // With fly_speed 5 and a step of 0.02 seconds, the plane moves 0.1 units a frame.
            p.z += fly_speed * Time.deltaTime;
            plane_all[cur_plane].transform.localPosition = p;
        }
    }

    public void change_plane(int plane_id){
        cur_plane = plane_id;
        for(var i=0; i<plane_all.Length; i++){
            plane_all[i].SetActive(i == plane_id);
        }
    }

    public void plane_go(){
        plane_fly = true;
    }

    public void reset_all_plane(){
        plane_fly = false;
        foreach(GameObject a in plane_all){
            a.transform.localPosition = Vector3.zero;
        }
        change_plane(airfield_ui.cur_plane_id);
        mainbar_ui.plane_ready = true;
    }
}
