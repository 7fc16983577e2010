/*
 * Turns keyboard input into commands on the Wyvern AI while the player controls it: W or Up runs
 * toward a point 100 units ahead of FPSDock, S or Down walks toward that point and plays a
 * backward leg animation, and no key stops the creature. Every physics step also overrides its
 * direction and motion target with that same point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WyvernFPS : IFPSAnimControl {

  public Rigidbody lowerSpine;
  public Wyvern WyvernScript;

  private float nextTimeCanAttack;

  // Input commands
  public override void processFPSCommands() {

    // RUN
    if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)){
      // Only issued when the AI is not already in this mode, so holding the key does not restart
      // the command and coroutines every frame.
      if(WyvernScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION ){
        WyvernScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward*100);
        StartCoroutine(prepareArms(0.2f));
      }
    }
    // BACK
    else if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
      if(WyvernScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION ){
        WyvernScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward*100);
        // walkBackwards cross-fades the legs to LegsWalkBackwards after a 0.2 second wait.
        StartCoroutine(walkBackwards(0.2f));
        StartCoroutine(prepareArms(0.2f));
      }
    }
    // IDLE
    else {
      if(WyvernScript.getCurrentAIMode() != WyvernScript.defaultIdleState){
        WyvernScript.forceStop();
        StartCoroutine(prepareArms(0.2f));
      }
    }
  }

  // Input physical movement
  public override void processFPSPhysics() {
    WyvernScript.overrideDirection(2000, 2);
    WyvernScript.overrideMotionTarget(FPSDock.position + FPSDock.forward*100);
  }

  public override void initFPSExtra() {
    StartCoroutine(prepareArms(0.2f));
    // Caps detection range at 100 while the player is in control.
    WyvernScript.getPropsOverride().setMaxDetectionRange(100);
  }

  public override void initFPS2Extra() {}
  public override void exitFPSExtra() {}

  public override Transform getFirstPersonDock() {
    return null;
  }

  public override Vector3 getFirstPersonDockOffset() {
    return new Vector3(0, 0.6f,0.4f);
  }

  public override Transform getThirdPersonDock() {
    return lowerSpine.transform;
  }

  public override Vector3 getThirdPersonDockOffset() {
    return new Vector3(0,1.8f, -1f);
  }

  public override Rigidbody getMainRigidBody() {
    return lowerSpine;
  }

  public override Vector3 getForwardDirection() {
    return lowerSpine.transform.forward;
  }
  private IEnumerator walkBackwards(float waitTime){
    yield return new WaitForSeconds(waitTime);
    WyvernScript.legsAnimator.CrossFade("LegsWalkBackwards", 0.2f);
  }
  private IEnumerator prepareArms(float waitTime){
    yield return new WaitForSeconds(waitTime);
  }

  public override bool isNeedBullet() {
    return false;
  }
}
