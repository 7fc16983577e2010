/*
 * When the wyvern dies, processDeathExtra reports the death, destroys its bite, claw, sting and 32
 * hit volumes, and removes the joint angle copier. It then cross-fades the four animators to their
 * idle states and breaks every limb through jointStrengthControl. Finally it starts three timed
 * coroutines: after 1 second changeMass rewrites segment masses and recomputes the total, after 1
 * second destroyAnimators removes the animators, and showBloodPool is started with 3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base class supplies animalScript and StartCoroutine, both of which processDeathExtra uses.
/// </summary>
public class WyvernDamageProcessor : IDamageTakerProcessor {

  /// <summary>
  /// Physics body set whose per-segment Rigidbody masses changeMass rewrites and whose total
  /// computeTotalMass then recalculates.
  /// </summary>
  public WyvernRigidBodyControl rigidBodyControl;
  /// <summary>
  /// Destroyed at death, so its FixedUpdate stops writing animated poses into the joint targets.
  /// </summary>
  public WyvernJointAngleCopy jointAngleCopy;
  public WyvernJointStrengthControl jointStrengthControl;

  /// <summary>
  /// Cross-faded to idle states at death, then destroyed one second later by destroyAnimators.
  /// </summary>
  public Animator tailAnimator, legsAnimator, wingsAnimator, headAnimator;

  /// <summary>
  /// The 32 hit volumes; processDeathExtra destroys each one by name, so adding a new one means
  /// adding its Destroy call there too.
  /// </summary>
  public GameObject damageTaker1, damageTaker2, damageTaker3, damageTaker4,
  damageTaker5, damageTaker6, damageTaker7, damageTaker8, damageTaker9,
  damageTaker10, damageTaker11, damageTaker12, damageTaker13, damageTaker14,
  damageTaker15, damageTaker16, damageTaker17, damageTaker18, damageTaker19,
  damageTaker20, damageTaker21, damageTaker22, damageTaker23, damageTaker24,
  damageTaker25, damageTaker26, damageTaker27, damageTaker28, damageTaker29,
  damageTaker30, damageTaker31, damageTaker32;

  /// <summary>
  /// Attack volumes, each destroyed at death.
  /// </summary>
  public GameObject jawBite, claw1, claw2, sting;

  /// <summary>
  /// No extra start-up or per-hit work; both hooks are left empty.
  /// </summary>
  public override void startExtraProcessing() {}

  public override void processDamageExtraExtra(float damage) {}

  public override float getDefaultInitHealth() {
    // Default starting health of 1000 handed to the base class.
    return 1000;
  }

  public override void processDeathExtra() {

    // Announce that this animal has died
    animalScript.decreaseAliveCount();

    // Jaw bite hitbox is not needed anymore
    UnityEngine.Object.Destroy(jawBite);

    // Claw hitboxes are not needed anymore
    UnityEngine.Object.Destroy(claw1);
    UnityEngine.Object.Destroy(claw2);

    // Sting hitbox is not needed anymore
    UnityEngine.Object.Destroy(sting);

    // Joint angle copy script is not needed anymore
    UnityEngine.Object.Destroy(jointAngleCopy);

    // Hitboxes are not needed anymore
    UnityEngine.Object.Destroy(damageTaker1);
    UnityEngine.Object.Destroy(damageTaker2);
    UnityEngine.Object.Destroy(damageTaker3);
    UnityEngine.Object.Destroy(damageTaker4);
    UnityEngine.Object.Destroy(damageTaker5);
    UnityEngine.Object.Destroy(damageTaker6);
    UnityEngine.Object.Destroy(damageTaker7);
    UnityEngine.Object.Destroy(damageTaker8);
    UnityEngine.Object.Destroy(damageTaker9);
    UnityEngine.Object.Destroy(damageTaker10);
    UnityEngine.Object.Destroy(damageTaker11);
    UnityEngine.Object.Destroy(damageTaker12);
    UnityEngine.Object.Destroy(damageTaker13);
    UnityEngine.Object.Destroy(damageTaker14);
    UnityEngine.Object.Destroy(damageTaker15);
    UnityEngine.Object.Destroy(damageTaker16);
    UnityEngine.Object.Destroy(damageTaker17);
    UnityEngine.Object.Destroy(damageTaker18);
    UnityEngine.Object.Destroy(damageTaker19);
    UnityEngine.Object.Destroy(damageTaker20);
    UnityEngine.Object.Destroy(damageTaker21);
    UnityEngine.Object.Destroy(damageTaker22);
    UnityEngine.Object.Destroy(damageTaker23);
    UnityEngine.Object.Destroy(damageTaker24);
    UnityEngine.Object.Destroy(damageTaker25);
    UnityEngine.Object.Destroy(damageTaker26);
    UnityEngine.Object.Destroy(damageTaker27);
    UnityEngine.Object.Destroy(damageTaker28);
    UnityEngine.Object.Destroy(damageTaker29);
    UnityEngine.Object.Destroy(damageTaker30);
    UnityEngine.Object.Destroy(damageTaker31);
    UnityEngine.Object.Destroy(damageTaker32);

    // Return all parts to their idle animation
    tailAnimator.CrossFade("TailIdle", 0.2f, 0, 0f);
    // Like the tail call above, each cross-fade uses a 0.2 normalized transition on layer 0 with
    // time offset 0, so the idle state starts from its beginning.
    legsAnimator.CrossFade("LegsIdle", 0.2f, 0, 0f);
    wingsAnimator.CrossFade("WingsIdle", 0.2f, 0, 0f);
    headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0f);

    // Runs after jointAngleCopy is destroyed, so joint targets are no longer refreshed from the
    // animated skeleton.
    jointStrengthControl.breakAllLimbs();

    // Change mass
    StartCoroutine(changeMass(1f));

    // Destroy the animators after a delay
    StartCoroutine(destroyAnimators(1f));

    // Display blood pool
    StartCoroutine(showBloodPool(3));
  }

  /// <summary>
  /// After waitTime seconds, end segments (tail5, both foot2, both arm3, both spines, head, jaw)
  /// get mass 1 and every other listed segment gets 0.3.
  /// </summary>
  private IEnumerator changeMass(float waitTime){
    yield return new WaitForSeconds(waitTime);
    rigidBodyControl.tail1.mass = 0.3f;
    rigidBodyControl.tail2.mass = 0.3f;
    rigidBodyControl.tail3.mass = 0.3f;
    rigidBodyControl.tail4.mass = 0.3f;
    rigidBodyControl.tail5.mass = 1f;
    rigidBodyControl.tibiaL.mass = 0.3f;
    rigidBodyControl.fibulaL.mass = 0.3f;
    rigidBodyControl.footL1.mass = 0.3f;
    rigidBodyControl.footL2.mass = 1;
    rigidBodyControl.tibiaR.mass = 0.3f;
    rigidBodyControl.fibulaR.mass = 0.3f;
    rigidBodyControl.footR1.mass = 0.3f;
    rigidBodyControl.footR2.mass = 1;
    rigidBodyControl.backSpine.mass = 1;
    rigidBodyControl.frontSpine.mass = 1;
    rigidBodyControl.leftArm1.mass = 0.3f;
    rigidBodyControl.leftArm2.mass = 0.3f;
    rigidBodyControl.leftArm3.mass = 1;
    rigidBodyControl.rightArm1.mass = 0.3f;
    rigidBodyControl.rightArm2.mass = 0.3f;
    rigidBodyControl.rightArm3.mass = 1;
    rigidBodyControl.neck1.mass = 0.3f;
    rigidBodyControl.neck2.mass = 0.3f;
    rigidBodyControl.neck3.mass = 0.3f;
    rigidBodyControl.head.mass = 1;
    rigidBodyControl.jaw.mass = 1;

    // Must run after all the assignments so the stored total reflects them; the 26 bodies set here
    // sum to 9 × 1 + 17 × 0.3 = 14.1.
    rigidBodyControl.computeTotalMass();
  }

  /// <summary>
  /// The one-second wait, started alongside the 0.2 cross-fades, lets the idle blend run before the
  /// animators are removed.
  /// </summary>
  private IEnumerator destroyAnimators(float waitTime){
    yield return new WaitForSeconds(waitTime);
    UnityEngine.Object.Destroy(tailAnimator);
    UnityEngine.Object.Destroy(legsAnimator);
    UnityEngine.Object.Destroy(wingsAnimator);
    UnityEngine.Object.Destroy(headAnimator);
  }
}
