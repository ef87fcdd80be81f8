/*
 * Holds a single public int, action, and has no behaviour of its own.
 */
using UnityEngine;

public class ai_sys : MonoBehaviour {
    public int action;
}
