/*
 * Damage processor for the aircraft, with a fixed starting health of 100. On death it lowers the
 * alive count, removes the jaw and damage-taker objects, and crossfades the air animator to
 * standby. It then starts a coroutine that destroys that animator after one second, starts
 * showBloodPool with 4 seconds, and shows the explosion.
 */
using System.Collections;
using UnityEngine;

public class RoboticML3AircraftDamageProcessor : IDamageTakerProcessor
{
    public Animator airAnimator;
    public GameObject jawBite;
    public GameObject damageTaker1;
    public GameObject explosion;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 100;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        Destroy(jawBite);
        Destroy(damageTaker1);
        airAnimator.CrossFade("machine_Standby", 0.5f);
        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(4.0f));
        // The activeSelf check skips the explosion if it is already showing. Reparenting moves it
        // out of the animal's own hierarchy before it is switched on.
        if (explosion && !explosion.activeSelf)
        {
            explosion.transform.parent = animalScript.transform.parent;
            explosion.SetActive(true);
        }
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(airAnimator);
    }
}
