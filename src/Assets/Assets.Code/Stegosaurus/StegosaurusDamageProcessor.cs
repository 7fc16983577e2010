/*
 * Death handling for the stegosaurus. It lowers the alive count, destroys hooks, the joint-angle
 * copier and the damage-taker objects, snaps the animators to idle poses and breaks all limbs.
 * Then it starts timed coroutines: after 1 s the limb masses are lowered and the animators
 * destroyed, and showBloodPool runs with 3 s. The other overrides leave the base behaviour
 * unchanged except for a starting health of 1300.
 */
using System;
using System.Collections;
using UnityEngine;

public class StegosaurusDamageProcessor : IDamageTakerProcessor
{
  public CerapodsRigidBodyControl rigidBodyControl;
  public CerapodsJointAngleCopy jointAngleCopy;
  public Animator backLegsAnimator;
  public Animator frontLegsAnimator;
  public Animator tailAnimator;
  public Animator headAnimator;
  public GameObject hook1;
  public GameObject hook2;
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
  public StegosaurusJointStrengthControl jointStrengthControl;

  public override void startExtraProcessing()
  {
  }

  public override void processDamageExtraExtra(float damage)
  {
  }

  /// <summary>
  /// Starting health before any base-class scaling.
  /// </summary>
  public override float getDefaultInitHealth() => 1300f;

  public override void processDeathExtra()
  {
    // Keeps the static alive counter, and so the shared audio periods, in step with living
    // animals.
    animalScript.decreaseAliveCount();
    // Destroying the hooks, the angle copier and every damage taker stops the corpse from
    // gripping, following animation or taking more hits.
    UnityEngine.Object.Destroy((UnityEngine.Object) hook1);
    UnityEngine.Object.Destroy((UnityEngine.Object) hook2);
    UnityEngine.Object.Destroy((UnityEngine.Object) jointAngleCopy);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker1);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker2);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker3);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker4);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker5);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker6);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker7);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker8);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker9);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker10);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker11);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker12);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker13);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker14);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker15);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker16);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker17);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker18);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker19);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker20);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker21);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker22);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker23);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker24);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker25);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker26);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker27);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker28);
    UnityEngine.Object.Destroy((UnityEngine.Object) damageTaker29);
    // The four-argument CrossFade on layer 0 with normalized time 0 starts each idle clip from its
    // beginning over 0.2 s.
    this.backLegsAnimator.CrossFade("BackIdle", 0.2f, 0, 0.0f);
    this.frontLegsAnimator.CrossFade("FrontIdle", 0.2f, 0, 0.0f);
    this.tailAnimator.CrossFade("TailIdle", 0.2f, 0, 0.0f);
    this.headAnimator.CrossFade("HeadIdle", 0.2f, 0, 0.0f);
    // Joints drop to their dead strength, so the body falls limp and is no longer held up by
    // drives.
    this.jointStrengthControl.breakAllLimbs();
    // These coroutines run side by side, and the two 1 s waits overlap rather than queue;
    // showBloodPool is given 3.
    this.StartCoroutine((IEnumerator) this.changeMass(1f));
    this.StartCoroutine((IEnumerator) this.destroyAnimators(1f));
    this.StartCoroutine((IEnumerator) this.showBloodPool(3f));
  }

  private IEnumerator changeMass(float waitTime)
  {
    yield return (object) new WaitForSeconds(waitTime);
    // The mass changes wait 1 s so the collapse starts at the living masses. Limb segments get
    // 0.3, feet, head and tail tip 1, and the spines 2.
    rigidBodyControl.backTibiaL.mass = 0.3f;
    rigidBodyControl.backFibulaL.mass = 0.3f;
    rigidBodyControl.backFootL.mass = 1f;
    rigidBodyControl.backTibiaR.mass = 0.3f;
    rigidBodyControl.backFibulaR.mass = 0.3f;
    rigidBodyControl.backFootR.mass = 1f;
    rigidBodyControl.frontTibiaL.mass = 0.3f;
    rigidBodyControl.frontFibulaL.mass = 0.3f;
    rigidBodyControl.frontFootL.mass = 1f;
    rigidBodyControl.frontTibiaR.mass = 0.3f;
    rigidBodyControl.frontFibulaR.mass = 0.3f;
    rigidBodyControl.frontFootR.mass = 1f;
    rigidBodyControl.neck.mass = 0.3f;
    rigidBodyControl.head.mass = 1f;
    rigidBodyControl.backSpine.mass = 2f;
    rigidBodyControl.frontSpine.mass = 2f;
    rigidBodyControl.tail1.mass = 0.3f;
    rigidBodyControl.tail2.mass = 0.3f;
    rigidBodyControl.tail3.mass = 0.3f;
    rigidBodyControl.tail4.mass = 0.3f;
    rigidBodyControl.tail5.mass = 1f;
    // Run after every mass is set, so the stored total matches the new values.
    rigidBodyControl.computeTotalMass();
  }

  private IEnumerator destroyAnimators(float waitTime)
  {
    // The wait of 1 s gives the 0.2 s idle crossfades time to finish before the animators are
    // removed and the pose is frozen.
    yield return (object) new WaitForSeconds(waitTime);
    UnityEngine.Object.Destroy((UnityEngine.Object) backLegsAnimator);
    UnityEngine.Object.Destroy((UnityEngine.Object) frontLegsAnimator);
    UnityEngine.Object.Destroy((UnityEngine.Object) tailAnimator);
    UnityEngine.Object.Destroy((UnityEngine.Object) headAnimator);
  }
}
