/*
 * Projectile fired by the launcher: it flies along its negative up axis at 70 units per second. It
 * blows up after 3 seconds, or on any trigger contact after a 0.02-second grace period. Owner and
 * damage are forwarded to the mine script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EllieMissile : MonoBehaviour
{
    public GameObject explosion;
    public MineExplosion mineScript;

    private float timeTillCanDetonateOnTrigger;

    private void Start()
    {
        StartCoroutine(setTimeToDetonateSchedule(3f));
        GetComponent<Rigidbody>().velocity = -transform.up * 70f;

        // The short grace period keeps the missile from detonating on triggers it overlaps right
        // at spawn.
        timeTillCanDetonateOnTrigger = Time.timeSinceLevelLoad + 0.02f;
    }

    public void setAnimal(IAnimal animal)
    {
        mineScript.ownerAnimal = animal;
    }

    public void setDamageMultiplier(float multiplier)
    {
        // Multiplies the current value, so repeated calls compound: with 100 and 1.5 the result is
        // 150, and 225 after a second call.
        mineScript.maxDamage = mineScript.maxDamage * multiplier;
    }

    private IEnumerator setTimeToDetonateSchedule(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (Time.timeSinceLevelLoad > timeTillCanDetonateOnTrigger)
        {
            detonate();
        }
    }

    private void detonate()
    {
        // Moving the explosion under the missile's parent keeps it alive when the missile's own
        // object is destroyed on the next line.
        explosion.transform.parent = transform.parent;
        explosion.SetActive(true);
        Destroy(gameObject);
    }
}
