/*
 * Pushes recoilBody with recoilForce on every physics step for duration seconds, then removes
 * itself. The fields must be set before Start runs, as Bullet does right after AddComponent, since
 * Start reads duration to schedule the removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Recoil : MonoBehaviour
{
    
    public Vector3 recoilForce;
    public Rigidbody recoilBody;
    public float duration;

    void Start() {
        StartCoroutine(scheduleDestroy(duration));
    }

    void FixedUpdate() {
        recoilBody.AddForce(recoilForce);
    }

    IEnumerator scheduleDestroy(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Destroy(this);
    }

}
