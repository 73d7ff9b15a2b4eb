/*
 * Holds a Transform reference named owner, null until something assigns it.
 */
using UnityEngine;

public class HeldObject : MonoBehaviour {
    public Transform owner = null;
}
