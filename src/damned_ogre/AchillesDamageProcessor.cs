/*
 * Handles this character's death. The armour is taken off, the weapons are freed, the body goes
 * limp and its hit zones are removed, and timed coroutines finish the collapse afterwards. The
 * limbs are weakened through the joint strength control, the sword and shield lose their
 * FixedJoints, and the helmet is detached. The AchillesAngleCopy component and all nineteen
 * damage-taker objects are then destroyed. One second later the body masses are lowered and
 * recomputed, and the animators are removed. After three seconds a blood pool is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchillesDamageProcessor : IDamageTakerProcessor
{
    public AchillesJointStrengthControl jointStrengthControl;
    public AchillesRigidBodyControl rigidBodyControl;
    public AchillesAngleCopy jointAngleCopy;

    public Animator legsAnimator;
    public Animator handsAnimator;
    public Animator headAnimator;
    
    public Rigidbody swordRigidBody;
    public Rigidbody shieldRigidBody;
    public Animator shieldAnimator;

    public DetachableWeapon helmet;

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

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
        
    }

    public override float getDefaultInitHealth()
    {
        // Fixed starting health of 1777 when nothing else supplies a value.
        return 1777f;
    }

    public override void processDeathExtra()
    {
        // Decrements the alive counter on the shared animal script first, so the count drops even
        // though the physical collapse below plays out over several seconds.
        animalScript.decreaseAliveCount();
        
        jointStrengthControl.breakAllLimbs();
        
        // The null checks let death processing run even if a weapon has already come loose from
        // the hand.
        FixedJoint swordJoint = swordRigidBody.GetComponent<FixedJoint>();
        if (swordJoint != null)
        {
            Destroy(swordJoint);
        }
        
        FixedJoint shieldJoint = shieldRigidBody.GetComponent<FixedJoint>();
        if (shieldJoint != null)
        {
            Destroy(shieldJoint);
        }
        // Once its joint is gone, the shield needs gravity and its own mass of 5 to fall as a
        // separate object.
        shieldRigidBody.useGravity = true;
        shieldRigidBody.mass = 5f;
        shieldAnimator.CrossFade("ShieldUnglow", 0.5f);

        helmet.detach();
        
        Destroy(jointAngleCopy);

        // Destroying the damage-taker objects stops the corpse from taking further hits.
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

        // The three delays overlap. Masses and animators both change at the 1 second mark, and the
        // blood pool follows at 3 seconds.
        StartCoroutine(changeMass(1f));
        StartCoroutine(destroyAnimators(1f));
        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Only the fifteen body parts are reset. Their new masses add up to 12.5 (2 per leg, 4 for
        // the spine, 2 per arm and 0.5 for the head). The shield keeps the 5 set at death and the
        // sword keeps its own mass.
        rigidBodyControl.tibiaLRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.5f;
        rigidBodyControl.footLRigidBody.mass = 1f;
        rigidBodyControl.tibiaRRigidBody.mass = 0.5f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.5f;
        rigidBodyControl.footRRigidBody.mass = 1f;
        rigidBodyControl.lowerSpineRigidBody.mass = 2f;
        rigidBodyControl.upperSpineRigidBody.mass = 2f;
        rigidBodyControl.upperArmLRigidBody.mass = 0.5f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.5f;
        rigidBodyControl.handLRigidBody.mass = 1f;
        rigidBodyControl.upperArmRRigidBody.mass = 0.5f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.5f;
        rigidBodyControl.handRRigidBody.mass = 1f;
        rigidBodyControl.headRigidBody.mass = 0.5f;
        // Recomputing last means getPreviousTotalMass still reports the mass from before this
        // reset, while getTotalMass reports 12.5 plus the shield and sword.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(legsAnimator);
        Destroy(handsAnimator);
        Destroy(headAnimator);
    }
}
