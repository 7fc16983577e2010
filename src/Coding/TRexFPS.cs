/*
 * Turns keyboard and mouse input into commands for the creature while a player controls it. Each
 * frame processFPSCommands picks run, walk or stop from the keys, and issues a new command only
 * when the creature's AI mode differs. A left-click release raises the bite flag at most once
 * every two seconds. processFPSPhysics steers the body toward a point 100 units ahead of the dock,
 * and the third-person view sits behind and above the lower spine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TRexFPS : IFPSAnimControl {
    public Rigidbody lowerSpine;
    public TRex TRexScript;
    private float nextTimeCanAttack;

    public override void processFPSCommands()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // The mode check stops the run command and arm crossfade from restarting every frame
            // while the key is held.
            if (TRexScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION)
            {
                TRexScript.forceAnimalToRunToDestination(FPSDock.position + (FPSDock.forward * 100));
                StartCoroutine(prepareArms(0.2f));
            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            // Holding S still targets a point ahead of the dock. The walkBackwards coroutine swaps
            // the leg animation to the backwards walk 0.2 s later.
            if (TRexScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
            {
                TRexScript.forceAnimalToWalkToDestination(FPSDock.position + (FPSDock.forward * 100));
                StartCoroutine(walkBackwards(0.2f));
                StartCoroutine(prepareArms(0.2f));
            }
        }
        else
        {
            // With no movement key held, stops only when the current mode is not the default idle
            // state.
            if (TRexScript.getCurrentAIMode() != TRexScript.defaultIdleState)
            {
                TRexScript.forceStop();
                StartCoroutine(prepareArms(0.2f));
            }
        }
        TRexScript.processFightStateInFPS();
        // Example: a release at 10.0 s sets the next allowed time to 12.0 s, so releases before
        // then are ignored. The bite flag is only raised here, never cleared.
        if (Input.GetMouseButtonUp(0) && Time.timeSinceLevelLoad > nextTimeCanAttack)
        {
            nextTimeCanAttack = Time.timeSinceLevelLoad + 2;
            if (!TRexScript.UserUseBite)
            {
                TRexScript.UserUseBite = true;
            }
        }

    }

    public override void processFPSPhysics()
    {
        TRexScript.overrideDirection(35000f, 2f);
        // Uses the same target, 100 units along the dock's forward, that the run and walk commands
        // use.
        TRexScript.overrideMotionTarget(FPSDock.position + (FPSDock.forward * 100));
    }

    public override void initFPSExtra()
    {
        StartCoroutine(prepareArms(0.2f));
        TRexScript.getPropsOverride().setMaxDetectionRange(100.0f);
    }

    public override void initFPS2Extra()
    {
    }

    public override void exitFPSExtra()
    {
    }

    public override Transform getFirstPersonDock()
    {
        return null;
    }

    public override Vector3 getFirstPersonDockOffset()
    {
        return new Vector3(0, 0.6f, 0.4f);
    }

    public override Transform getThirdPersonDock()
    {
        return lowerSpine.transform;
    }

    public override Vector3 getThirdPersonDockOffset()
    {
        return new Vector3(0, 2.1f, -5.5f);
    }

    public override Rigidbody getMainRigidBody()
    {
        return lowerSpine;
    }

    public override Vector3 getForwardDirection()
    {
        return lowerSpine.transform.forward;
    }
    /// <summary>
    /// These coroutines start anew on each command, so several can be pending at once.
    /// </summary>
    IEnumerator walkBackwards(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        TRexScript.legsAnimator.CrossFade("LegsWalkBackwards", 0.2f);
    }
    IEnumerator prepareArms(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        TRexScript.armsAnimator.CrossFade("FrontIdle", 0.2f);


    }

    public override bool isNeedBullet()
    {
        return false;
    }
}
