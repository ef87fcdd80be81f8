/*
 * Waits two seconds, then loads the scene named by the static levelname, which must be set
 * beforehand.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour {
    public static string levelname;

    IEnumerator Start(){
        yield return new WaitForSeconds(2);
        Application.LoadLevel(levelname);
    }
}
