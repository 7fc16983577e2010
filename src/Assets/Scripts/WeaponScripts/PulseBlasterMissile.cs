/*
 * A missile that detonates 3 s after Start, or when a trigger reports a collider outside its owner
 * animal's hierarchy. Detonation moves the explosion child to the missile's parent, activates it
 * and destroys the missile. The owner and damage scaling are stored on the MineExplosion it
 * carries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PulseBlasterMissile : MonoBehaviour
{
    public GameObject explosion;
    public MineExplosion mineScript;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(setTimeToDetonateSchedule(3f));
    }

    public void setAnimal(IAnimal animal)
    {
        mineScript.ownerAnimal = animal;
    }

    public void setDamageMultiplier(float multiplier)
    {
        // Multiplies the current value, so repeated calls compound.
        mineScript.maxDamage = mineScript.maxDamage * multiplier;
    }

    IEnumerator setTimeToDetonateSchedule(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Reads ownerAnimal, so setAnimal must be called before any contact.
        if (!other.transform.IsChildOf(mineScript.ownerAnimal.transform))
        {
            detonate();
        }
    }

    private void detonate()
    {
        // Reparenting first keeps the explosion alive after the missile is destroyed.
        explosion.transform.parent = transform.parent;
        explosion.SetActive(true);
        Destroy(gameObject);
    }
}
