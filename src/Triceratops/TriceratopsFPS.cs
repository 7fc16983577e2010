/*
 * Maps player input onto Triceratops AI commands. Forward and back keys force a run or a walk
 * toward a point 100 units ahead of the dock. Holding back also switches to backward-walk
 * animations after 0.2 s. With no key held, the animal is stopped. Each command is issued only
 * when the AI mode differs from it, so holding a key does not re-issue the command every frame. A
 * mouse release requests a bite, limited to once per 2 s. The physics step overrides the direction
 * and motion target, and adds balancing only while idle. Camera docking uses the lower spine for
 * third person with fixed offsets.
 */
using System.Collections;
using UnityEngine;

public class TriceratopsFPS : IFPSAnimControl
{
    public Rigidbody lowerSpine;
    public Triceratops TriceratopsScript;
    private float nextTimeCanAttack = 0f;

    public override void processFPSCommands()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if (TriceratopsScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION)
                TriceratopsScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward * 100);
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (TriceratopsScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
            {
                TriceratopsScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward * 100);
                // Started only on the frame the walk command is issued, so the animation swap
                // happens once per press and lands after the walk animation has begun.
                StartCoroutine(walkBackwards(0.2f));
            }
        }
        else
        {
            if (TriceratopsScript.getCurrentAIMode() != TriceratopsScript.defaultIdleState)
                TriceratopsScript.forceStop();
        }
        TriceratopsScript.processFightStateInFPS();

        if (Input.GetMouseButtonUp(0) && Time.timeSinceLevelLoad > nextTimeCanAttack)
        {
            // The cooldown restarts on every accepted click, even when a bite request is already
            // pending.
            nextTimeCanAttack = Time.timeSinceLevelLoad + 2f;
            if (!TriceratopsScript.UserUseBite)
                TriceratopsScript.UserUseBite = true;
        }
    }

    public override void processFPSPhysics()
    {
        TriceratopsScript.overrideDirection(30000, 4);
        if (TriceratopsScript.getCurrentAIMode() == TriceratopsScript.defaultIdleState)
        {
            TriceratopsScript.overrideBalacing(15000, 10000, 10, 7);
        }
        TriceratopsScript.overrideMotionTarget(FPSDock.position + FPSDock.forward * 100);
    }

    public override void initFPSExtra()
    {
        TriceratopsScript.getPropsOverride().setMaxDetectionRange(100);
    }

    public override void initFPS2Extra()
    {}

    public override void exitFPSExtra()
    {}

    public override Transform getFirstPersonDock()
    {
        // Returns no first-person dock transform; only the offset is given.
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
        return new Vector3(0f, 1.8f, -3.7f);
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
        TriceratopsScript.legsAnimator.CrossFade("BackWalkBackwards", 0.2f);
        TriceratopsScript.armsAnimator.CrossFade("FrontWalkBackwards", 0.2f);
    }

    private IEnumerator prepareArms(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        TriceratopsScript.armsAnimator.CrossFade("FrontIdle", 0.2f);
    }

    public override bool isNeedBullet()
    {
        return false;
    }
}
