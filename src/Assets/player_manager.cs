/*
 * Holds the born_pos Transforms and has no behaviour of its own.
 */
using UnityEngine;

public class player_manager : MonoBehaviour {
    public Transform[] born_pos;
}
