/*
 * Runs the death sequence for a body with 1500 starting health. On death it lowers the alive
 * count, slackens all limbs, drops four attached weapon pieces, stops three smoke effects, and
 * removes the joint angle copier and all 28 hit areas. Coroutines on this component then lighten
 * the body and remove both animators after one second, and start showBloodPool after three
 * seconds. Damage during life needs nothing extra here.
 */
using System.Collections;
using UnityEngine;

public class NFTDamageProcessor : IDamageTakerProcessor
{
    public NFTJointStrengthControl jointStrengthControl;
    public NFTRigidBodyControl rigidBodyControl;
    public NFTJointAngleCopy jointAngleCopy;
    public Animator legsAnimator;
    public Animator headAnimator;
    public DetachableWeapon crown;
    public DetachableWeapon cigarette;
    public DetachableWeapon nLetter;
    public DetachableWeapon tLetter;
    public ParticleSystem smoke1;
    public ParticleSystem smoke2;
    public ParticleSystem smoke3;
    /// <summary>
    /// All 28 are destroyed in processDeathExtra, so a new one also needs its own Destroy call
    /// there.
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

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 1500.0f;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        // Limbs slacken before the weapon pieces detach, in the same frame.
        jointStrengthControl.breakAllLimbs();
        crown.detach();
        cigarette.detach();
        nLetter.detach();
        tLetter.detach();
        // Stop with no arguments ends emission but lets particles already alive run out.
        smoke1.Stop();
        smoke2.Stop();
        smoke3.Stop();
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
        // All three coroutines run on this component, so they stop if it is destroyed first, and
        // WaitForSeconds uses scaled time.
        StartCoroutine(changeMass(1.0f));
        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The eleven new masses add up to 5.3: four leg parts at 0.2, both feet, both arms and the
        // neck at 0.5, and each torso part at 1.0.
        rigidBodyControl.tibiaLRigidBody.mass = 0.2f;
        rigidBodyControl.fibulaLRigidBody.mass = 0.2f;
        rigidBodyControl.footLRigidBody.mass = 0.5f;
        rigidBodyControl.tibiaRRigidBody.mass = 0.2f;
        rigidBodyControl.fibulaRRigidBody.mass = 0.2f;
        rigidBodyControl.footRRigidBody.mass = 0.5f;
        rigidBodyControl.torsoBottomRigidBody.mass = 1.0f;
        rigidBodyControl.torsoTopRigidBody.mass = 1.0f;
        rigidBodyControl.armLRigidBody.mass = 0.5f;
        rigidBodyControl.armRRigidBody.mass = 0.5f;
        rigidBodyControl.neckRigidBody.mass = 0.5f;
        // This is recomputed after all eleven changes so the total matches them.
        rigidBodyControl.computeTotalMass();
    }
    
    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Animators are removed at the same moment as the mass change.
        Destroy(legsAnimator);
        Destroy(headAnimator);
    }
}
