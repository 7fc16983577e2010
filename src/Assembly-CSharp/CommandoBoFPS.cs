/*
 * Maps player input onto the CommandoBo AI during first-person control. Keys select forced run,
 * forced walk or stop, each followed by a delayed arm-aim clip; mouse buttons fire a bullet along
 * the camera ray or a grenade. processFPSPhysics points the palm target along the camera and
 * applies lighter direction and balancing forces toward a point 100 units ahead of FPSDock. The
 * init and exit hooks hide and restore the helmet, mask and vest, and the dock getters supply
 * camera anchors and offsets.
 */
using UnityEngine;
using System.Collections;

public class CommandoBoFPS : IFPSAnimControl
{
    public Rigidbody lowerSpine;
    public Transform upperSpine;
    public CommandoBo commandoBoScript;
    public MeshRenderer helmetRenderer;
    public MeshRenderer maskRenderer;
    public MeshRenderer vestRenderer;
    public MachineGun machineGun;

    private RaycastHit hit;
    public LayerMask hitLayer;
    private float nextTimeCanShoot;

    public override void processFPSCommands()
    {
        // The mode check means the force call and coroutine start once when the key goes down, not
        // on every frame it is held.
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if (commandoBoScript.getCurrentAIMode() != AIMode.FORCE_RUN_TO_DESTINATION)
            {
                commandoBoScript.forceAnimalToRunToDestination(FPSDock.position + FPSDock.forward * 100f);
                StartCoroutine(prepareArms(0.2f));
            }
        }
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            if (commandoBoScript.getCurrentAIMode() != AIMode.FORCE_WALK_TO_DESTINATION)
            {
                commandoBoScript.forceAnimalToWalkToDestination(FPSDock.position + FPSDock.forward * 100f);
                StartCoroutine(walkBackwards(0.2f));
                StartCoroutine(prepareArms(0.2f));
            }
        }
        else
        {
            // With no movement key held, it stops once whenever the mode differs from
            // defaultIdleState.
            if (commandoBoScript.getCurrentAIMode() != commandoBoScript.defaultIdleState)
            {
                commandoBoScript.forceStop();
                StartCoroutine(prepareArms(0.2f));
            }
        }

        // A left-button release fires at most once per second. A 1500-unit ray on hitLayer gives
        // the aim point; on a miss, a point 200 units along the camera is used.
        if (Input.GetMouseButtonUp(0) && Time.timeSinceLevelLoad > nextTimeCanShoot)
        {
            nextTimeCanShoot = Time.timeSinceLevelLoad + 1f;

            if(Physics.Raycast(playerCam.position, playerCam.forward, out hit, 1500, hitLayer))
            {
                machineGun.shootBulletFPS(hit.point);
            }
            else
            {
                machineGun.shootBulletFPS(playerCam.position + playerCam.forward * 200f);
            }
        }

        // A right-button release launches a grenade only while wasGrenadeShot reports false.
        if (Input.GetMouseButtonUp(1) && !machineGun.wasGrenadeShot())
        {
            machineGun.shootGrenadeFPS();
        }
    }

    /// <summary>
    /// Forces 15/5 and 30/30/5/5 are below the AI's 25/5 and 50/50/10/7, and the motion target
    /// tracks the dock on every call.
    /// </summary>
    public override void processFPSPhysics()
    {
        commandoBoScript.overridePalmRAngleTargetDir(playerCam.forward);
        commandoBoScript.overrideDirection(15, 5);
        commandoBoScript.overrideBalacing(30, 30, 5, 5);
        commandoBoScript.overrideMotionTarget(FPSDock.position + FPSDock.forward * 100f);
    }

    public override void initFPSExtra()
    {
        StartCoroutine(prepareArms(0.2f));
    }

    /// <summary>
    /// Hides head and torso gear, which would otherwise sit in front of a camera docked at the
    /// upper spine.
    /// </summary>
    public override void initFPS2Extra()
    {
        helmetRenderer.enabled = false;
        maskRenderer.enabled = false;
        vestRenderer.enabled = false;
    }

    public override void exitFPSExtra()
    {
        helmetRenderer.enabled = true;
        maskRenderer.enabled = true;
        vestRenderer.enabled = true;
    }

    public override Transform getFirstPersonDock()
    {
        return upperSpine;
    }

    /// <summary>
    /// Offset of 0.6 up and 0.4 forward from the upper spine dock.
    /// </summary>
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
        // Offset of 2 right, 2 up and 5 back from the lower spine.
        return new Vector3(2, 2, -5);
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
        commandoBoScript.legsAnimator.CrossFade("LegsWalkBackwards", 0.2f);
    }

    private IEnumerator prepareArms(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        commandoBoScript.armsAnimator.CrossFade("ArmsAim", 0.2f);
    }

    public override bool isNeedBullet()
    {
        return true;
    }
}
