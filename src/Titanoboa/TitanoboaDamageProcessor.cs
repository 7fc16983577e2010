/*
 * Handles a titanoboa's death. It lowers the alive count, removes the jaw-bite object, the
 * joint-angle copier and fourteen damage-taker objects, and breaks every limb. Three coroutines
 * start together. After 1 s, the masses are lowered and the three animators are destroyed; after 3
 * s the blood pool appears. Health starts at 2100.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;



public class TitanoboaDamageProcessor : IDamageTakerProcessor
{
    public SnakesRigidBodyControl rigidBodyControl;
    public Animator bodyAnimator;
    public Animator headAnimator;
    public Animator jawAnimator;
    public GameObject jawBite;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GameObject damageTaker9;
    public GameObject damageTaker10;
    public GameObject damageTaker11;
    public GameObject damageTaker12;
    public GameObject damageTaker13;
    public GameObject damageTaker14;
    public JointAngleCopySnakes jointAngleCopy;
    public TitanoboaJointStrengthControl jointStrengthControl;



    public override void startExtraProcessing()
    {
    }



    public override void processDamageExtraExtra(float damage)
    {
    }



    public override float getDefaultInitHealth()
    {
        return 2100;
    }



    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();

        // Removed along with the damage takers at the moment of death.
        Destroy(jawBite);

        Destroy(jointAngleCopy);

        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);

        jointStrengthControl.breakAllLimbs();
        
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }



    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // The head, jaw and 24 bones end up with a combined mass of 0.5 + 0.1 + 24 × 0.3 = 7.8.
        rigidBodyControl.head.mass = 0.5f;
        rigidBodyControl.jaw.mass = 0.1f;
        rigidBodyControl.bone1.mass = 0.3f;
        rigidBodyControl.bone2.mass = 0.3f;
        rigidBodyControl.bone3.mass = 0.3f;
        rigidBodyControl.bone4.mass = 0.3f;
        rigidBodyControl.bone5.mass = 0.3f;
        rigidBodyControl.bone6.mass = 0.3f;
        rigidBodyControl.bone7.mass = 0.3f;
        rigidBodyControl.bone8.mass = 0.3f;
        rigidBodyControl.bone9.mass = 0.3f;
        rigidBodyControl.bone10.mass = 0.3f;
        rigidBodyControl.bone11.mass = 0.3f;
        rigidBodyControl.bone12.mass = 0.3f;
        rigidBodyControl.bone13.mass = 0.3f;
        rigidBodyControl.bone14.mass = 0.3f;
        rigidBodyControl.bone15.mass = 0.3f;
        rigidBodyControl.bone16.mass = 0.3f;
        rigidBodyControl.bone17.mass = 0.3f;
        rigidBodyControl.bone18.mass = 0.3f;
        rigidBodyControl.bone19.mass = 0.3f;
        rigidBodyControl.bone20.mass = 0.3f;
        rigidBodyControl.bone21.mass = 0.3f;
        rigidBodyControl.bone22.mass = 0.3f;
        rigidBodyControl.bone23.mass = 0.3f;
        rigidBodyControl.bone24.mass = 0.3f;

        // Recomputes the total after every mass is set, so it uses the new values.
        rigidBodyControl.computeTotalMass();
    }



    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(bodyAnimator);
        Destroy(headAnimator);
        Destroy(jawAnimator);
    }
}
