/*
 * Pushes a Rigidbody with a constant force on each physics step while its speed is below
 * maxVelocity. After time seconds it removes only this component; the GameObject stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TempForceApplier : MonoBehaviour
{
    public Rigidbody bodyToPush;
    public Vector3 force;
    public float maxVelocity;
    public float time;

    void Start()
    {
        StartCoroutine(destroy(time));
    }

    void FixedUpdate()
    {
        if (bodyToPush.velocity.magnitude < maxVelocity)
            bodyToPush.AddForce(force);
    }

    IEnumerator destroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(this);
    }
}
