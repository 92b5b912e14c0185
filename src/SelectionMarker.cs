/*
 * Moves this object to the target's position every frame; with no target it stays where it is.
 */
using UnityEngine;

public class SelectionMarker : MonoBehaviour {
    public Transform target;
    void Update() {
        if(target!=null) {
            transform.position = target.position;
        }
    }
}
