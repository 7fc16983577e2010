/*
 * Each frame, sets the target's local rotation to match this object's.
 */
using UnityEngine;

public class LocalAngleCopier: MonoBehaviour {

    public Transform target;

    void Update() {
        target.localEulerAngles = transform.localEulerAngles;
    }

}
