/*
 * Turns player input into AI commands for a hippo under direct control. Each call of
 * processFPSCommands reads the keys and issues a forced run, a forced walk or a stop toward a
 * point 100 units ahead of FPSDock, plus a rate-limited bite flag. processFPSPhysics steers the
 * body and aims it at that same point. The third-person camera is anchored on the lower spine, and
 * there is no first-person dock transform.
 */
using System.Collections;
using UnityEngine;

public class HippoFPS : IFPSAnimControl
{

    private float nextTimeCanAttack = 0;
    public Rigidbody lowerSpine;

    public Hippo HippoScript;

    public override void processFPSCommands()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // The order is issued only when the hippo is not already in that mode, so holding the
            // key sends it once rather than on every call.
            if (HippoScript.getCurrentAIMode() != global::AIMode.FORCE_RUN_TO_DESTINATION)
            {
                HippoScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward * 100);
            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (HippoScript.getCurrentAIMode() != global::AIMode.FORCE_WALK_TO_DESTINATION)
            {
                HippoScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward * 100);
                // The walk target is still ahead of the dock. After 0.2 s the leg animations are
                // overridden with the backward-walk clips.
                StartCoroutine(walkBackwards(0.2f));
            }
        }
        else if (HippoScript.getCurrentAIMode() != HippoScript.defaultIdleState)
        {
            HippoScript.forceStop();
        }

        HippoScript.processFightStateInFPS();

        // The bite triggers on button release with a 2 s cooldown: a release at 10 s sets the next
        // allowed time to 12 s, and releases up to and including 12 s are ignored.
        if (Input.GetMouseButtonUp(0) && Time.timeSinceLevelLoad > nextTimeCanAttack)
        {
            nextTimeCanAttack = Time.timeSinceLevelLoad + 2f;

            if (!HippoScript.UserUseBite)
            {
                HippoScript.UserUseBite = true;
            }
        }
    }

    public override void processFPSPhysics()
    {
        HippoScript.overrideDirection(500, 8);

        // The balancing override applies only in the default idle state.
        if (HippoScript.getCurrentAIMode() == HippoScript.defaultIdleState)
        {
            HippoScript.overrideBalacing(1000f, 1500f, 7f, 10f);
        }

        HippoScript.overrideMotionTarget(FPSDock.position + FPSDock.forward * 100f);
    }

    public override void initFPSExtra()
    {
        HippoScript.getPropsOverride().setMaxDetectionRange(100f);
    }

    public override void initFPS2Extra()
    { }

    public override void exitFPSExtra() { }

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
        return lowerSpine.transform.transform;
    }

    public override Vector3 getThirdPersonDockOffset()
    {
        return new Vector3(0f, 1.1f, 0f);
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
        HippoScript.legsAnimator.CrossFade("BackWalkBackwards", 0.2f);
        HippoScript.armsAnimator.CrossFade("FrontWalkBackwards", 0.2f);
    }

    private IEnumerator prepareArms(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        HippoScript.armsAnimator.CrossFade("FrontIdle", 0.2f);
    }

    public override bool isNeedBullet()
    {
        return false;
    }
}
