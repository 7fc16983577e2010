/*
 * Handles the death of this animal's ragdoll and supplies its starting health. When
 * processDeathExtra runs, it makes the body limp through CarcaJointStrengthControl and destroys
 * the joint-angle copier, the jaw object and the forty damageTaker objects. It then starts three
 * timed coroutines: after one second the limb masses are lowered and the total is recomputed in
 * CarcaRigidBodyControl, after one second the two animators are removed, and after three seconds
 * showBloodPool runs. The two extra damage hooks are empty.
 */
using System.Collections;
using UnityEngine;

public class CarcaDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// These references are read only in processDeathExtra and its coroutines, and none is checked
    /// for null before use.
    /// </summary>
    public CarcaJointStrengthControl jointStrengthControl;
    public CarcaRigidBodyControl rigidBodyControl;
    public CarcaJointAngleCopy jointAngleCopy;
    public Animator legsAnimator;
    public Animator headAnimator;
    public GameObject jawBite;
    /// <summary>
    /// Each of the forty slots is destroyed by its own call in processDeathExtra, so a new slot
    /// also needs a matching Destroy call there.
    /// </summary>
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
    public GameObject damageTaker15;
    public GameObject damageTaker16;
    public GameObject damageTaker17;
    public GameObject damageTaker18;
    public GameObject damageTaker19;
    public GameObject damageTaker20;
    public GameObject damageTaker21;
    public GameObject damageTaker22;
    public GameObject damageTaker23;
    public GameObject damageTaker24;
    public GameObject damageTaker25;
    public GameObject damageTaker26;
    public GameObject damageTaker27;
    public GameObject damageTaker28;
    public GameObject damageTaker29;
    public GameObject damageTaker30;
    public GameObject damageTaker31;
    public GameObject damageTaker32;
    public GameObject damageTaker33;
    public GameObject damageTaker34;
    public GameObject damageTaker35;
    public GameObject damageTaker36;
    public GameObject damageTaker37;
    public GameObject damageTaker38;
    public GameObject damageTaker39;
    public GameObject damageTaker40;

    public override void startExtraProcessing()
    {
        
    }

    public override void processDamageExtraExtra(float damage)
    {
        
    }

    /// <summary>
    /// Returns a fixed starting health of 2400 on every call.
    /// </summary>
    public override float getDefaultInitHealth()
    {
        return 2400f;
    }

    /// <summary>
    /// breakAllLimbs runs first. It clears isAlive and drops all 25 joints to the weak drive, so
    /// later restore calls have no effect.
    /// </summary>
    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        jointStrengthControl.breakAllLimbs();
        // Removing the copier stops its FixedUpdate from writing animated poses into the joint
        // targets. Unity carries out Destroy at the end of the frame.
        Destroy(jointAngleCopy);
        Destroy(jawBite);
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
        Destroy(damageTaker15);
        Destroy(damageTaker16);
        Destroy(damageTaker17);
        Destroy(damageTaker18);
        Destroy(damageTaker19);
        Destroy(damageTaker20);
        Destroy(damageTaker21);
        Destroy(damageTaker22);
        Destroy(damageTaker23);
        Destroy(damageTaker24);
        Destroy(damageTaker25);
        Destroy(damageTaker26);
        Destroy(damageTaker27);
        Destroy(damageTaker28);
        Destroy(damageTaker29);
        Destroy(damageTaker30);
        Destroy(damageTaker31);
        Destroy(damageTaker32);
        Destroy(damageTaker33);
        Destroy(damageTaker34);
        Destroy(damageTaker35);
        Destroy(damageTaker36);
        Destroy(damageTaker37);
        Destroy(damageTaker38);
        Destroy(damageTaker39);
        Destroy(damageTaker40);
        // The delays count from this call. The coroutines run on this component, so they stop if
        // it is destroyed or its GameObject is deactivated before they finish.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    /// <summary>
    /// After the delay, sets fixed masses on all 26 bodies. The new total is 1 + 5×0.5 for the
    /// tail, 2×3 for the legs, 2×2 for the spine, 2×0.9 for the arms and 2.5 for the neck, head and
    /// jaw, which comes to 17.8.
    /// </summary>
    IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        rigidBodyControl.tail6.mass = 1f;
        rigidBodyControl.tail5.mass = 0.5f;
        rigidBodyControl.tail4.mass = 0.5f;
        rigidBodyControl.tail3.mass = 0.5f;
        rigidBodyControl.tail2.mass = 0.5f;
        rigidBodyControl.tail1.mass = 0.5f;
        rigidBodyControl.tibiaL.mass = 0.5f;
        rigidBodyControl.fibulaL.mass = 0.5f;
        rigidBodyControl.foot1L.mass = 1f;
        rigidBodyControl.foot2L.mass = 1f;
        rigidBodyControl.tibiaR.mass = 0.5f;
        rigidBodyControl.fibulaR.mass = 0.5f;
        rigidBodyControl.foot1R.mass = 1f;
        rigidBodyControl.foot2R.mass = 1f;
        rigidBodyControl.backSpine.mass = 2f;
        rigidBodyControl.frontSpine.mass = 2f;
        rigidBodyControl.arm1L.mass = 0.2f;
        rigidBodyControl.arm2L.mass = 0.2f;
        rigidBodyControl.arm3L.mass = 0.5f;
        rigidBodyControl.arm1R.mass = 0.2f;
        rigidBodyControl.arm2R.mass = 0.2f;
        rigidBodyControl.arm3R.mass = 0.5f;
        rigidBodyControl.neck1.mass = 0.5f;
        rigidBodyControl.neck2.mass = 0.5f;
        rigidBodyControl.head.mass = 1f;
        rigidBodyControl.jaw.mass = 0.5f;
        // This must come after every mass change above. It also moves the old total into
        // previousMass.
        rigidBodyControl.computeTotalMass();
    }

    /// <summary>
    /// By the time this runs, the joint-angle copier has already been destroyed, so nothing reads
    /// these animators' poses any more.
    /// </summary>
    IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(headAnimator);
    }
}
