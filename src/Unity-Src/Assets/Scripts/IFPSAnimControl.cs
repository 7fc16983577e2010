/*
 * Base for switching an animal between AI control and first-person control. initFPS and exitFPS
 * toggle a flag and call subclass hooks, and initFPS2 lets a second setup stage run separately.
 * View distance and AI mode are read from and written to an AnimalPropsOverride, so one must be
 * assigned.
 */
using UnityEngine;

public abstract class IFPSAnimControl : MonoBehaviour
{
    public AnimalPropsOverride animPropsOverride;
    public Transform FPSDock;
    public Transform playerCam;
    private bool isFPS = false;

    public abstract void processFPSCommands();

    public abstract void processFPSPhysics();

    public abstract void initFPSExtra();

    public abstract void initFPS2Extra();

    public abstract void exitFPSExtra();

    public abstract Rigidbody getMainRigidBody();

    public abstract Transform getThirdPersonDock();

    public abstract Transform getFirstPersonDock();

    public abstract Vector3 getThirdPersonDockOffset();

    public abstract Vector3 getFirstPersonDockOffset();

    public abstract Vector3 getForwardDirection();

    public abstract bool isNeedBullet();

    /// <summary>
    /// The flag and both transforms are set before the subclass hook, so initFPSExtra can use them.
    /// </summary>
    public void initFPS(Transform fpsDock, Transform player)
    {
        isFPS = true;
        FPSDock = fpsDock;
        playerCam = player;
        initFPSExtra();
    }

    public void initFPS2()
    {
        initFPS2Extra();
    }

    /// <summary>
    /// Clears the flag before calling the subclass hook.
    /// </summary>
    public void exitFPS()
    {
        isFPS = false;
        exitFPSExtra();
    }

    public bool checkIsFPS()
    {
        return isFPS;
    }

    public int getViewDistance()
    {
        // The cast drops the fraction, so a range of 37.9 reports 37.
        return (int) animPropsOverride.getMaxDetectionRange();
    }

    public void setViewDistance(int distance)
    {
        animPropsOverride.setMaxDetectionRange(distance);
    }


    public int getAIOverride()
    {
        return animPropsOverride.getAIOverride();
    }

    public void setAIOverride(int AIMode)
    {
        animPropsOverride.setAIMode(AIMode);
    }

    /// <summary>
    /// Default text when a subclass does not count bullets.
    /// </summary>
    public virtual string getBulletCount()
    {
        return "999";
    }
}
