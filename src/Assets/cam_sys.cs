/*
 * Keeps the object at a fixed offset from its target. findplayer picks as target the plane whose
 * player_name matches the logged-in user.
 */
using UnityEngine;
using System.Collections;

public class cam_sys : MonoBehaviour {
    public Transform target;
    public Vector3 offset = new Vector3(0, 2, -8);

    public void Update(){
        if(target) transform.position = target.position + offset;
    }

    // after wait_time, follow the plane of the logged-in player
    public IEnumerator findplayer(float wait_time){
        yield return new WaitForSeconds(wait_time);
        foreach(plane_info a in FindObjectsOfType(typeof(plane_info))){
            // Only active planes are searched, and when several match, the last one wins.
            if(a.player_name == user_data.user_name) target = a.transform;
        }
    }
}
