/*
 * Maps player input onto the creature while it is player-controlled. processFPSCommands reads the
 * movement keys and the left mouse button to switch AI modes and request a bite, while
 * processFPSPhysics steers the body toward a point 100 units ahead of FPSDock. initFPSExtra sets
 * the creature's FPS flag and exitFPSExtra clears it. The lower spine serves as the main body, the
 * third-person dock and the forward reference.
 */
using System.Collections;
using UnityEngine;

public class GoroNewFPS : IFPSAnimControl
{
    public Rigidbody lowerSpine;
    public GoroNew GoroNewScript;
    /// <summary>
    /// Level time after which the next click is accepted; it starts at 0, so the first click after
    /// the level loads is accepted.
    /// </summary>
    private float nextTimeCanAttack;

    public override void processFPSCommands()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // The mode checks keep each command from being reissued on every call while the key
            // stays held.
            if (GoroNewScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION)
            {
                GoroNewScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward * 100f);
                StartCoroutine(prepareArms(0.2f));
            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (GoroNewScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
            {
                GoroNewScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward * 100f);
                // The forced walk heads to the same point ahead; 0.2 seconds later the legs
                // crossfade to BackWalkBackwards.
                StartCoroutine(walkBackwards(0.2f));
                StartCoroutine(prepareArms(0.2f));
            }
        }
        else
        {
            if (GoroNewScript.getCurrentAIMode() != GoroNewScript.defaultIdleState)
            {
                GoroNewScript.forceStop();
                StartCoroutine(prepareArms(0.2f));
                GoroNewScript.headAnimator.CrossFade("HeadFight", 0.3f);
            }
        }
        GoroNewScript.processFightStateInFPS();

        // Clicks are limited to one per two seconds: a release at 10.0 s is accepted, the next
        // only after 12.0 s, and rejected clicks do not push the window back.
        if (Input.GetMouseButtonUp(0) && Time.timeSinceLevelLoad > nextTimeCanAttack)
        {
            nextTimeCanAttack = Time.timeSinceLevelLoad + 2f;

            if (!GoroNewScript.UserUseBite)
            {
                GoroNewScript.UserUseBite = true;
            }
        }
    }

    public override void processFPSPhysics()
    {
        if (GoroNewScript.getCurrentAIMode() == AIMode.IDLE)
        {
            GoroNewScript.overrideDirection(10000f, 7f);
        }
        GoroNewScript.overrideMotionTarget(FPSDock.position + FPSDock.forward * 100f);
    }

    public override void initFPSExtra()
    {
        StartCoroutine(prepareArms(0.2f));
        GoroNewScript.getPropsOverride().setMaxDetectionRange(100f);
        GoroNewScript.SetInFPS(true);
        GoroNewScript.runFight();
    }

    public override void initFPS2Extra()
    {
    }

    public override void exitFPSExtra()
    {
        GoroNewScript.SetInFPS(false);
    }

    public override Transform getFirstPersonDock()
    {
        return null;
    }

    public override Vector3 getFirstPersonDockOffset()
    {
        return new Vector3(0f, 0.6f, 0.4f);
    }

    public override Transform getThirdPersonDock()
    {
        return lowerSpine.transform;
    }

    public override Vector3 getThirdPersonDockOffset()
    {
        return new Vector3(0f, 3.8f, -5.5f);
    }

    public override Rigidbody getMainRigidBody()
    {
        return lowerSpine;
    }

    public override Vector3 getForwardDirection()
    {
        return lowerSpine.transform.forward;
    }

    private IEnumerator walkBackwards(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GoroNewScript.legsAnimator.CrossFade("BackWalkBackwards", 0.2f);
    }

    private IEnumerator prepareArms(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    public override bool isNeedBullet()
    {
        return false;
    }
}
