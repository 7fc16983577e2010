/*
 * Explosive crossbow bolt. After 0.1 s of arming, entering any trigger or reaching a scheduled
 * delay detonates it: the explosion object is moved to the bolt's parent, activated, and the bolt
 * is destroyed.
 */
using System.Collections;
using UnityEngine;

public class CrossbowArrow : MonoBehaviour
{
    public GameObject explosion;
    public MineExplosion explosionScript;
    private float timeTillCanDetonateOnTrigger;

    private void Start()
    {
        // Triggers entered in the first 0.1 s after Start are ignored.
        timeTillCanDetonateOnTrigger = Time.timeSinceLevelLoad + 0.1f;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(Time.timeSinceLevelLoad > timeTillCanDetonateOnTrigger)
        {
            detonate();
        }
    }

    public void setTimeToDetonate(float waitTime)
    {
        StartCoroutine(setTimeToDetonateSchedule(waitTime));
    }

    public void setAnimal(IAnimal animal)
    {
        explosionScript.ownerAnimal = animal;
    }

    public void overrideDamage(float multiplier)
    {
        // Each call multiplies again, so repeated calls compound.
        explosionScript.maxDamage *= multiplier;
    }

    private IEnumerator setTimeToDetonateSchedule(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    private void detonate()
    {
        // The explosion is reparented first because destroying the bolt also destroys its
        // children.
        explosion.transform.parent = transform.parent;
        explosion.SetActive(true);
        Destroy(gameObject);
    }
}
