/*
 * Fades its renderer's alpha toward target_alpha each frame; dark sets the target to 1 and bright
 * sets it to 0.
 */
using UnityEngine;
using System.Collections;

public class mask_effect : MonoBehaviour {
    public float target_alpha = 1;

    public void Update(){
        Color c = renderer.material.color;
        // With a step of 0.02 seconds, t is 0.1, so each frame closes a tenth of the remaining
        // gap.
        c.a = Mathf.Lerp(c.a, target_alpha, Time.deltaTime * 5);
        renderer.material.color = c;
    }

    public void bright(){
        target_alpha = 0;
    }

    public void dark(){
        target_alpha = 1;
    }
}
