/*
 * Handles this creature's damage and death, starting at a health of 180. On death it lowers the
 * shared alive count, removes the claw and the damage-taking objects, and cross-fades the lower
 * animator to its dead clip. It then starts timed coroutines that lighten the body, remove the
 * animator and show a blood pool after 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExportDamageProcessor : IDamageTakerProcessor
{

    public ExportRigidBodyControl rigidBodyControl;
    public Animator lowerAnimator;

    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;

    public ClawHook claw1;

    public override void startExtraProcessing(){}

    public override void processDamageExtraExtra(float damage){}

    public override float getDefaultInitHealth()
    {
        return 180;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        Destroy(claw1);

        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);

        lowerAnimator.CrossFade("FangsDead", .5f);

        // Both one-second coroutines start at once, so the 0.5 s fade to the dead clip finishes
        // before the animator is destroyed.
        StartCoroutine(changeMass(1));
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(3));
    }

    /// <summary>
    /// Lightens the corpse to 0.5 for each body part and 0.2 for each leg, a total of 1.8, then
    /// recomputes the total so the old total moves into the previous mass.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.Upper.mass = .5f;
        rigidBodyControl.Lower.mass = .5f;

        rigidBodyControl.legL1.mass = .2f;
        rigidBodyControl.legL2.mass = .2f;
        rigidBodyControl.legR1.mass = .2f;
        rigidBodyControl.legR2.mass = .2f;

        rigidBodyControl.computeTotalMass();
    }

    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(lowerAnimator);
    }

}
