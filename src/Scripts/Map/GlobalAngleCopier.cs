/*
 * Each frame, sets the target's world rotation to match this object's.
 */
using UnityEngine;

public class GlobalAngleCopier: MonoBehaviour {

    public Transform target;

    void Update() {
        target.eulerAngles = transform.eulerAngles;
    }

}
