/*
 * Handles this enemy's health and death, reporting 1400 as its default starting health. The death
 * hook tears down the fighting parts at once. It lowers the alive count, breaks the limbs,
 * detaches the cleaver and kills the head. It also destroys the angle-copy component, the head
 * searcher and 22 damage-taker objects. Three coroutines then finish the ragdoll over time: after
 * 1 second the masses are lowered and the total recomputed, and both Animators are removed. After
 * 3 seconds a blood pool is shown.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class HeadlessHulkDamageProcessor : IDamageTakerProcessor
{
    public HeadlessHulkJointStrengthControl jointStrengthControl;

    public GeneralHumanoidRigidBodyControl rigidBodyControl;

    public JointAngleCopyHumans jointAngleCopy;

    public Animator legsAnimator;
    public Animator armsAnimator;

    public GameObject headEnemySearcher;

    public HulkCleaver cleaver;
    public HulkHead head;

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


    public override void startExtraProcessing()
    {
        
    }

    public override void processDamageExtraExtra(float damage)
    {
    
    }

    public override float getDefaultInitHealth()
    {
        return 1400f;
    }

    public override void processDeathExtra()
    {
        // Goes through the animal script's counter, so each death lowers the count the animal
        // keeps.
        animalScript.decreaseAliveCount();

        jointStrengthControl.breakAllLimbs();

        cleaver.detach();
        head.killHead();

        // Destroy removes only this component here, while headEnemySearcher and the damage takers
        // are whole GameObjects.
        Destroy(jointAngleCopy);

        Destroy(headEnemySearcher);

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

        

        // These coroutines run on this component, so they stop if it is destroyed or its
        // GameObject is deactivated before their waits end.
        StartCoroutine(changeMass(1f));

        // Both waits are 1 second, so the animator removal and the mass change happen at about the
        // same time.
        StartCoroutine(destroyAnimators(1f));

        StartCoroutine(showBloodPool(3f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        rigidBodyControl.upperArmRRigidBody.mass = 0.2f;
        rigidBodyControl.lowerArmRRigidBody.mass = 0.2f;
        rigidBodyControl.palmRRigidBody.mass = 0.5f;
        rigidBodyControl.upperArmLRigidBody.mass = 0.2f;
        rigidBodyControl.lowerArmLRigidBody.mass = 0.2f;
        rigidBodyControl.palmLRigidBody.mass = 0.5f;
        rigidBodyControl.lowerSpineRigidBody.mass = 1f;
        rigidBodyControl.upperSpineRigidBody.mass = 1f;
        rigidBodyControl.tibiaRRigidBody.mass = 0.2f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.2f;
        rigidBodyControl.footRRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaLRigidBody.mass = 0.2f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.2f;
        rigidBodyControl.footLRigidBody.mass = 0.5f;
        // Recomputed after the individual masses change so the stored total matches them. Arm and
        // leg parts drop to 0.2 or 0.5, and the spine parts drop to 1.
        rigidBodyControl.computeTotalMass();
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
    }
}
