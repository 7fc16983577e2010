/*
 * Lets a player steer the Gorgon by turning input into orders for its AI. Each frame
 * processFPSCommands turns keys into a forced run, walk or stop toward a point 100 units ahead of
 * the dock. The left mouse button requests a bite at most once every two seconds.
 * processFPSPhysics then overrides direction, balance and motion target using that same point. The
 * third-person camera and the main rigidbody are both the lower spine.
 */
using UnityEngine;
using System.Collections;

public class GorgonFPS : IFPSAnimControl
{
    public Rigidbody lowerSpine;
    public Gorgon GorgonScript;
    private float nextTimeCanAttack;

    public override void processFPSCommands()
    {
        // Forward keys win over back keys. Each order is reissued only when the mode differs, so
        // holding a key does not restart the order every frame.
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if (GorgonScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION)
            {
                GorgonScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward * 100f);
            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (GorgonScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
            {
                GorgonScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward * 100f);
                // Walking backwards reuses the forced walk toward the point ahead. Then, 0.2 s
                // later, it crossfades legs and arms into backwards-walk states, replacing
                // whatever the walk order started.
                StartCoroutine(walkBackwards(0.2f));
            }
        }
        else
        {
            // With no movement key held, forceStop is called only when the animal is not already
            // in its own default idle mode, again avoiding a call every frame.
            if (GorgonScript.getCurrentAIMode() != GorgonScript.defaultIdleState)
            {
                GorgonScript.forceStop();
            }
        }

        GorgonScript.processFightStateInFPS();

        if (Input.GetMouseButtonUp(0))
        {
            // The attack triggers on release of the left button. For example, a release at 10.0 s
            // sets the next allowed time to 12.0 s, and releases up to and including 12.0 s are
            // ignored. The cooldown restarts even if a bite is already pending.
            if (Time.timeSinceLevelLoad > nextTimeCanAttack)
            {
                nextTimeCanAttack = Time.timeSinceLevelLoad + 2;
                if (!GorgonScript.UserUseBite)
                {
                    GorgonScript.UserUseBite = true;
                }
            }
        }
    }

    public override void processFPSPhysics()
    {
        // Balancing is overridden only while in the default idle mode; direction and motion target
        // are overridden on every physics step.
        GorgonScript.overrideDirection(2000f, 3.5f);
        if(GorgonScript.getCurrentAIMode() == GorgonScript.defaultIdleState)
        {
            GorgonScript.overrideBalacing(2000, 2500, 10, 10);
        }
        GorgonScript.overrideMotionTarget(FPSDock.position + FPSDock.forward * 100f);
    }

    public override void initFPSExtra()
    {
        // Detection range is set to 100, the same distance as the target point used for movement.
        GorgonScript.getPropsOverride().setMaxDetectionRange(100f);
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
        return new Vector3(0f, 0.6f, 0.4f);
    }

    public override Transform getThirdPersonDock()
    {
        return this.lowerSpine.transform;
    }

    public override Vector3 getThirdPersonDockOffset()
    {
        return new Vector3(0f, 1f, -2.5f);
    }

    public override Rigidbody getMainRigidBody()
    {
        return this.lowerSpine;
    }

    public override Vector3 getForwardDirection()
    {
        return this.lowerSpine.transform.forward;
    }

    private IEnumerator walkBackwards(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GorgonScript.legsAnimator.CrossFade("BackWalkBackwards", 0.2f);
        GorgonScript.armsAnimator.CrossFade("FrontWalkBackwards", 0.2f);
    }

    private IEnumerator prepareArms(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GorgonScript.armsAnimator.CrossFade("FrontIdle", 0.2f);
    }

    public override bool isNeedBullet() => false;
}
