/*
 * The ant's health source: 330 starting health. On death it lowers the shared alive count and
 * destroys the jaw bite, the angle copier and eight damage-taker objects. It crossfades the
 * animators to dead poses, then schedules three delayed steps as coroutines. After 1 s the body
 * masses are lightened and the total is recomputed. After 1 s the animators are destroyed, and
 * after 3 s the blood pool shows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class GiantBulldogAntDamageProcessor : IDamageTakerProcessor
{
    public GiantBulldogAntRigidBodyControl rigidBodyControl;
    public Animator jawsAnimator;
    public Animator torsoAnimator;
    public Animator legsAnimator;
    public GameObject jawBite;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GiantBulldogAntAngleCopy jointAngleCopy;

    public override void startExtraProcessing()
    {

    }

    public override void processDamageExtraExtra(float damage)
    {

    }

    public override float getDefaultInitHealth()
    {
        return 330.0f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        Destroy(jawBite);
        // With the angle copier gone, the neck, head and rear joints stop following the animation
        // and keep their last targets.
        Destroy(jointAngleCopy);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);

        legsAnimator.CrossFade("LegsDead", 0.5f);
        torsoAnimator.CrossFade("TorsoDead", 0.5f);
        jawsAnimator.CrossFade("JawsIdle", 0.5f);
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The antennas keep their mass. Core parts drop to 0.2 and legs to 0.1, so they add 4 ×
        // 0.2 + 6 × 0.1 = 1.4. computeTotalMass then moves the old total into previousMass.
        rigidBodyControl.head.mass = 0.2f;
        rigidBodyControl.neck.mass = 0.2f;
        rigidBodyControl.torso.mass = 0.2f;
        rigidBodyControl.ass.mass = 0.2f;

        rigidBodyControl.legL1.mass = 0.1f;
        rigidBodyControl.legL2.mass = 0.1f;
        rigidBodyControl.legL3.mass = 0.1f;

        rigidBodyControl.legR1.mass = 0.1f;
        rigidBodyControl.legR2.mass = 0.1f;
        rigidBodyControl.legR3.mass = 0.1f;
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        // The 1 s wait lets the 0.5 s dead crossfades finish before the animators are removed.
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(torsoAnimator);
        Destroy(jawsAnimator);
    }
}
