/*
 * Handles the death of one hydra head and, once every head is down, the death of the whole
 * creature. Each head has its own processor, and every processor holds references to all five head
 * processors. processDeath first checks all five through isAlive. If none is alive, it tears down
 * the shared body components, hands damage to the separate body processor and makes every joint
 * limp. It also starts two coroutines, one of which later resets the ragdoll segment masses. In
 * every case it then strips this head's damage positions, neck joint drives, bite object and head
 * damage-taker objects.
 */
using System.Collections;
using UnityEngine;

public class HydraNewDamageProcessor : IDamageTakerProcessor
{
    /// <summary>
    /// Chooses which head's damage positions and joint drives processDeath removes and weakens;
    /// whatever head it names is the one affected, regardless of which slot this processor
    /// occupies.
    /// </summary>
    public HydraHeadType head;
    /// <summary>
    /// Optional per-head searcher object; processDeath destroys it only when it is assigned.
    /// </summary>
    public GameObject headEnemySearcher;

    /// <summary>
    /// The five head processor references are read only by processDeath, which tears down the whole
    /// hydra just when all five report not alive.
    /// </summary>
    public HydraNewDamageProcessor left2HeadDamageProcessor;
    public HydraNewDamageProcessor left1HeadDamageProcessor;
    public HydraNewDamageProcessor middleHeadDamageProcessor;
    public HydraNewDamageProcessor right1HeadDamageProcessor;
    public HydraNewDamageProcessor right2HeadDamageProcessor;

    public HydraBodyDamageProcessor hydraDamageProcessor;
    public HydraNew hydra;
    public HydraNewInfo hydraInfo;
    public HydraNewRigidBodyControl rigidBodyControl;
    public HydraNewAngleCopy jointAngleCopy;
    public HydraNewJointStrengthControl jointStrengthControl;
    public Animator backLegsAnimator;
    public Animator frontLegsAnimator;
    public Animator headL2Animator;
    public Animator headL1Animator;
    public Animator headMiddleAnimator;
    public Animator headR1Animator;
    public Animator headR2Animator;

    public GameObject jawBite;

    /// <summary>
    /// Body hit objects, destroyed only in the all-heads-dead branch, unlike the six head objects
    /// below, which are destroyed on every call of processDeath.
    /// </summary>
    public GameObject damageTakerBody1;
    public GameObject damageTakerBody2;
    public GameObject damageTakerBody3;
    public GameObject damageTakerBody4;
    public GameObject damageTakerBody5;
    public GameObject damageTakerBody6;
    public GameObject damageTakerBody7;
    public GameObject damageTakerBody8;
    public GameObject damageTakerBody9;
    public GameObject damageTakerBody10;
    public GameObject damageTakerBody11;
    public GameObject damageTakerBody12;
    public GameObject damageTakerBody13;
    public GameObject damageTakerBody14;
    public GameObject damageTakerBody15;
    public GameObject damageTakerBody16;
    public GameObject damageTakerBody17;
    public GameObject damageTakerBody18;

    public GameObject damageTakerHead1;
    public GameObject damageTakerHead2;
    public GameObject damageTakerHead3;
    public GameObject damageTakerHead4;
    public GameObject damageTakerHead5;
    public GameObject damageTakerHead6;

    /// <summary>
    /// Base health before the HP multiplier; getDefaultInitHealth returns it unscaled.
    /// </summary>
    public float defaultInitHealth;


    /// <summary>
    /// Values for the head field; processDeath compares against them to pick one head's cleanup.
    /// </summary>
    public enum HydraHeadType
    {
        LEFT1,
        LEFT2,
        MIDDLE,
        RIGHT1,
        RIGHT2
    }


    public override void startExtraProcessing()
    {
        // Current and initial health get the same scaled value, e.g. defaultInitHealth 200 with an
        // HP multiplier of 1.5 gives 300 for both.
        updateHealth(defaultInitHealth * animalScript.getPropsOverride().getHPMultiplier());
        updateActualInitHealth(defaultInitHealth * animalScript.getPropsOverride().getHPMultiplier());
    }           

    public override void processDamageExtraExtra(float damage)
    {
        
    }
    public override float getDefaultInitHealth()
    {
        return defaultInitHealth;
    }

    /// <summary>
    /// The all-dead check comes first, so the whole-body teardown happens in the same call as this
    /// head's own cleanup below. The head cleanup runs whether or not the hydra dies.
    /// </summary>
    public override void processDeath()
    {
        if (!left2HeadDamageProcessor.isAlive() &&
            !left1HeadDamageProcessor.isAlive() &&
            !middleHeadDamageProcessor.isAlive() &&
            !right1HeadDamageProcessor.isAlive() &&
            !right2HeadDamageProcessor.isAlive())
        {
            // destroy all: hydra, body damage processors, animators
            IAnimal.removeFromAnimalRegister(getAnimalScript());
            // Unregistering and lowering the alive count sit inside the branch that runs only when
            // no head is alive.
            animalScript.decreaseAliveCount();
            // Passes a very large damage value, cast from double to float, into the body processor
            // so its own damage handling runs as part of this death.
            hydraDamageProcessor.processDamageExtra((float)5000000000000.0);
            hydra.hideSelectCircle();
            // Whether weapons and armor detach comes from the main script's flag, read through
            // hydra's pathfinding script.
            rigidBodyControl.deactivateAttachedWeapons(hydra.pathFindingScript.getMainScript().getDetachWeaponsArmorOnDeathFlag());
            // Sets every leg, front spine, neck and head drive to the limp deadStrength preset.
            jointStrengthControl.breakAllLimbs();
            Destroy(teamMarking);
            Destroy(pathFinder);
            Destroy(jointAngleCopy);
            Destroy(hydra);
            // The collider on hydraInfo's object is destroyed as a separate component, ahead of
            // the info component itself.
            Destroy(hydraInfo.GetComponent<Collider>());
            Destroy(hydraInfo);
            Destroy(enemySearcher);
            Destroy(backLegsAnimator);
            Destroy(frontLegsAnimator);
            Destroy(headL2Animator);
            Destroy(headL1Animator);
            Destroy(headMiddleAnimator);
            Destroy(headR1Animator);
            Destroy(headR2Animator);
            Destroy(damageTakerBody1);
            Destroy(damageTakerBody2);
            Destroy(damageTakerBody3);
            Destroy(damageTakerBody4);
            Destroy(damageTakerBody5);
            Destroy(damageTakerBody6);
            Destroy(damageTakerBody7);
            Destroy(damageTakerBody8);
            Destroy(damageTakerBody9);
            Destroy(damageTakerBody10);
            Destroy(damageTakerBody11);
            Destroy(damageTakerBody12);
            Destroy(damageTakerBody13);
            Destroy(damageTakerBody14);
            Destroy(damageTakerBody15);
            Destroy(damageTakerBody16);
            Destroy(damageTakerBody17);
            Destroy(damageTakerBody18);
            // changeMass waits one second before resetting masses; showBloodPool is started with a
            // 3 second argument.
            StartCoroutine(changeMass(1f));
            StartCoroutine(showBloodPool(3f));
        }

        if (headEnemySearcher != null)
        {
            Destroy(headEnemySearcher);
        }

        // Only the branch matching head runs. It drops that head's four damage positions from
        // hydraInfo and makes its joints limp, which also clears the head's alive flag so later
        // strength restores skip it.
        if (head == HydraHeadType.LEFT2)
        {
            hydraInfo.killLeft2Head();
            jointStrengthControl.killLeft2Head();
        }
        else if (head == HydraHeadType.LEFT1)
        {
            hydraInfo.killLeft1Head();
            jointStrengthControl.killLeft1Head();
        }
        else if (head == HydraHeadType.MIDDLE)
        {
            hydraInfo.killMiddleHead();
            jointStrengthControl.killMiddleHead();
        }
        else if (head == HydraHeadType.RIGHT1)
        {
            hydraInfo.killRight1Head();
            jointStrengthControl.killRight1Head();
        }
        else if (head == HydraHeadType.RIGHT2)
        {
            hydraInfo.killRight2Head();
            jointStrengthControl.killRight2Head();
        }

        // The bite object and six head objects are destroyed on every call, including the call
        // that has already torn down the body above.
        Destroy(jawBite);
        Destroy(damageTakerHead1);
        Destroy(damageTakerHead2);
        Destroy(damageTakerHead3);
        Destroy(damageTakerHead4);
        Destroy(damageTakerHead5);
        Destroy(damageTakerHead6);
    }


    public override void processDeathExtra()
    {
    }


    /// <summary>
    /// Waits waitTime seconds, then gives each ragdoll segment a fixed mass: 1 for most bones, 3
    /// for hooves, heads and the last tail segment, and 5 for both spines. computeTotalMass is
    /// called last, after every assignment.
    /// </summary>
    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.tail1.mass = 1;
        rigidBodyControl.tail2.mass = 1;
        rigidBodyControl.tail3.mass = 1;
        rigidBodyControl.tail4.mass = 1;
        rigidBodyControl.tail5.mass = 3;

        rigidBodyControl.backTibiaL.mass = 1;
        rigidBodyControl.backFibulaL.mass = 1;
        rigidBodyControl.backHooveL.mass = 3;
        rigidBodyControl.backTibiaR.mass = 1;
        rigidBodyControl.backFibulaR.mass = 1;
        rigidBodyControl.backHooveR.mass = 3;
        rigidBodyControl.backSpine.mass = 5;

        rigidBodyControl.frontSpine.mass = 5;
        rigidBodyControl.frontTibiaL.mass = 1;
        rigidBodyControl.frontFibulaL.mass = 1;
        rigidBodyControl.frontHooveL.mass = 3;
        rigidBodyControl.frontTibiaR.mass = 1;
        rigidBodyControl.frontFibulaR.mass = 1;
        rigidBodyControl.frontHooveR.mass = 3;

        rigidBodyControl.left2Neck1.mass = 1;
        rigidBodyControl.left2Neck2.mass = 1;
        rigidBodyControl.left2Neck3.mass = 1;
        rigidBodyControl.left2Head.mass = 3;
        rigidBodyControl.left2Jaw.mass = 1;

        rigidBodyControl.left1Neck1.mass = 1;
        rigidBodyControl.left1Neck2.mass = 1;
        rigidBodyControl.left1Neck3.mass = 1;
        rigidBodyControl.left1Head.mass = 3;
        rigidBodyControl.left1Jaw.mass = 1;

        rigidBodyControl.middleNeck1.mass = 1;
        rigidBodyControl.middleNeck2.mass = 1;
        rigidBodyControl.middleNeck3.mass = 1;
        rigidBodyControl.middleHead.mass = 3;
        rigidBodyControl.middleJaw.mass = 1;

        rigidBodyControl.right1Neck1.mass = 1;
        rigidBodyControl.right1Neck2.mass = 1;
        rigidBodyControl.right1Neck3.mass = 1;
        rigidBodyControl.right1Head.mass = 3;
        rigidBodyControl.right1Jaw.mass = 1;

        rigidBodyControl.right2Neck1.mass = 1;
        rigidBodyControl.right2Neck2.mass = 1;
        rigidBodyControl.right2Neck3.mass = 1;
        rigidBodyControl.right2Head.mass = 3;
        rigidBodyControl.right2Jaw.mass = 1;

        rigidBodyControl.computeTotalMass();
    }
}
