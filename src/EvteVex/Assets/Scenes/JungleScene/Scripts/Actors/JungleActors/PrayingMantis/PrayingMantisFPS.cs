/*
 * Turns keyboard and mouse input into AI commands for the mantis while the player controls it.
 * Each frame the movement keys force a run, a walk or a stop toward a point 100 units ahead of the
 * dock. Each command is issued only when the current AI mode differs, so a held key does not
 * restart it. The mouse requests a bite with a two-second cooldown, and each physics step re-aims
 * the motion target at the same point ahead. The third-person dock and the main rigid body are
 * both the lower spine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using static UnityEngine.UI.GridLayoutGroup;

public class PrayingMantisFPS : IFPSAnimControl
{
    public Rigidbody lowerSpine;

    public PrayingMantis PrayingMantisScript;

    private float nextTimeCanAttack = 0f;

    public override void processFPSCommands() {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
            if (PrayingMantisScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION) {
                PrayingMantisScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward * 100);
                StartCoroutine(prepareArms(0.2f));
            }
        } else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
            // Walking backwards reuses the forward-walk command toward the point ahead and then,
            // after 0.2 seconds, cross-fades the legs animator into the backward walk state over
            // 0.2 seconds.
            if (PrayingMantisScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION) {
                PrayingMantisScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward * 100);
                StartCoroutine(walkBackwards(0.2f));
                StartCoroutine(prepareArms(0.2f));
            }
        } else {
            if (PrayingMantisScript.getCurrentAIMode() != PrayingMantisScript.defaultIdleState) {
                PrayingMantisScript.forceStop();
                StartCoroutine(prepareArms(0.2f));
            }
        }

        PrayingMantisScript.processFightStateInFPS();

        // Fires on button release; for example, a release at 5.0 seconds after level load blocks
        // further bites until after 7.0 seconds. This class only ever sets UserUseBite to true.
        if (Input.GetMouseButtonUp(0) && Time.timeSinceLevelLoad > nextTimeCanAttack) {
            nextTimeCanAttack = Time.timeSinceLevelLoad + 2.0f;

            if (!PrayingMantisScript.UserUseBite) {
                PrayingMantisScript.UserUseBite = true;
            }
        }
    }

    public override void processFPSPhysics() {
        // Make the Mantis completely still by tamping down on AIDirection.
        if (PrayingMantisScript.getCurrentAIMode() == AIMode.IDLE) {
            PrayingMantisScript.overrideDirection(3000, 10);
        }
        // Recomputed every physics step from the dock, so the target follows the dock as it turns.
        PrayingMantisScript.overrideMotionTarget(FPSDock.position + FPSDock.forward * 100);
    }

    public override void initFPSExtra() {
        StartCoroutine(prepareArms(0.2f));

        // Set very far detection range to avoid problems.
        PrayingMantisScript.getPropsOverride().setMaxDetectionRange(100.0f);
    }

    public override void initFPS2Extra() {

    }

    public override void exitFPSExtra() {
    }

    public override Transform getFirstPersonDock() {
        return null;
    }

    public override Vector3 getFirstPersonDockOffset() {
        return new Vector3(0, 0.6f, 0.4f);
    }

    public override Transform getThirdPersonDock() {
        return lowerSpine.transform;
    }

    public override Vector3 getThirdPersonDockOffset() {
        return new Vector3(0.0f, 3.80f, -5.5f);
    }

    public override Rigidbody getMainRigidBody() {
        return lowerSpine;
    }

    public override Vector3 getForwardDirection() {
        return lowerSpine.transform.forward;
    }

    IEnumerator walkBackwards(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        PrayingMantisScript.legsAnimator.CrossFade("BackWalkBackwards", 0.2f);
    }

    IEnumerator prepareArms(float waitTime) {
        yield return new WaitForSeconds(waitTime);
    }

    public override bool isNeedBullet() {
        return false;
    }
}
