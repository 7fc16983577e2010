/*
 * Drives a first-person avatar from keyboard and mouse. Each processFPSCommands call turns
 * movement keys into forces on FPSCapsule, handles jump, the crouch toggle, firing and
 * scroll-wheel weapon cycling, and keeps the hands animator in step. initFPSExtra must run first,
 * because it finds the hands container and caches the animator and FPSWeapon that
 * processFPSCommands and setActiveWeapon use; exitFPSExtra undoes it and restores the third-person
 * body. Weapons are held as an ordered list plus a per-weapon ammo dictionary, filled by
 * collectWeapon and collectAmmo. The active weapon is handed, with that dictionary by reference,
 * to FPSWeapon on every trigger event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericFPS : IFPSAnimControl
{
    /// <summary>
    /// Speed cap for normal running; processFPSCommands copies it into a local and lowers that
    /// local to 3.0 while LeftShift is held.
    /// </summary>
    private float maxRunSpeed = 7.0f;

    public GenericHuman humanScript;
    public GenericHumanDamageOverride damageOverrideScript;

    public Transform dockPos; //also used for UI

    public Rigidbody FPSCapsule;
    public Rigidbody lowerSpine;
    public SkinnedMeshRenderer skin;

    public WeaponCollector weaponCollector;

    public Animator bodyAnimator;
    public Animator FPSCapsuleAnimator;

    RaycastHit hit;
    public LayerMask hitLayer;

    FPSWeapon weaponScript;
    Transform handsContainer;
    Animator handsContainerAnimator;

    float timeTillCanJumpAgain = 0.0f;

    /// <summary>
    /// NONE means unarmed: firing is skipped and getBulletCount reports 0.
    /// </summary>
    FPSWeaponEnum activeWeapon;

    /// <summary>
    /// Cycle order for the scroll wheel. Each weapon appears once, and every entry also has a key
    /// in weaponsAmmo because collectWeapon adds ammo before activating it.
    /// </summary>
    List<FPSWeaponEnum> weapons = new List<FPSWeaponEnum>();
    Dictionary<FPSWeaponEnum, int> weaponsAmmo = new Dictionary<FPSWeaponEnum, int>();

    private bool isTransfer = false; // when transfer avatar , equive to not initial

    private void Start()
    {
        activeWeapon = FPSWeaponEnum.NONE;
    }

    public override void processFPSCommands()
    {
        //movement
        Vector3 newDirection = new Vector3(0, 0, 0);
        // Forward/back and right/left are each either/or, so with both keys of a pair held only
        // forward (or right) counts; the camera vectors are flattened below.
        if (Input.GetKey(GameSettings.getForwardPanningKey()))
        {
            newDirection += playerCam.forward;
        }
        else if (Input.GetKey(GameSettings.getBackPanningKey()))
        {
            newDirection -= playerCam.forward;
        }

        if (Input.GetKey(GameSettings.getRightPanningKey()))
        {
            newDirection += playerCam.right;
        }
        else if (Input.GetKey(GameSettings.getLeftPanningKey()))
        {
            newDirection -= playerCam.right;
        }

        // Dropping y keeps the push horizontal however far the camera pitches; the vector is not
        // normalised, so diagonals push harder.
        newDirection = new Vector3(newDirection.x, 0, newDirection.z);
        float maxRunSpeed = this.maxRunSpeed;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            maxRunSpeed = 3.0f;
        }

        if (newDirection.magnitude > 0)
        {
            // Push stops once speed reaches the cap, 7 normally or 3 with LeftShift, so speed does
            // not keep growing while a key is held.
            if (FPSCapsule.velocity.magnitude < maxRunSpeed)
            {
                FPSCapsule.AddForce(newDirection * 500.0f);
            }
        }

        // Horizontal drag is applied every call, with or without input, so the capsule slows to a
        // stop when keys are released; for example, 2 units/s sideways gives an 80-unit opposing
        // force.
        FPSCapsule.AddForce(-40.0f * new Vector3(FPSCapsule.velocity.x, 0, FPSCapsule.velocity.z));

        if (newDirection.magnitude > 0)
        {
            handsContainerAnimator.SetBool("run", true);
            // Only the uncapped 7 exceeds 5, so this tells running from shift-walking; the hands
            // animation plays at 0.4 speed while walking.
            if (maxRunSpeed > 5.0f)
            {
                handsContainerAnimator.speed = 1.0f;
            }
            else
            {
                handsContainerAnimator.speed = 0.4f;
            }
        }
        else
        {
            handsContainerAnimator.SetBool("run", false);
            handsContainerAnimator.speed = 1.0f;
        }

        //jump
        if (Input.GetKeyDown(KeyCode.Space) && Time.timeSinceLevelLoad > timeTillCanJumpAgain &&
            Physics.Raycast(humanScript.getHeightReferencePos(), Vector3.down, out hit, 2.0f, humanScript.groundLayer)
            && hit.distance < 1.2f)
        {
            // Reaching here needs a fresh Space press, 0.5 s since the last jump, and ground
            // within 1.2 units below the height reference (the ray itself reaches 2). The upward 5
            // is added to the current velocity rather than replacing it.
            timeTillCanJumpAgain = Time.timeSinceLevelLoad + 0.5f;
            FPSCapsule.velocity = FPSCapsule.velocity + new Vector3(0, 5, 0);
        }

        //crouch
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Toggles on the capsule animator's layer-0 state: from Idle it crouches, and from any
            // other state, including mid-fade, it returns to Idle and the body to ArmsIdle.
            if (FPSCapsuleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                FPSCapsuleAnimator.CrossFade("Crouch", 0.2f);
                bodyAnimator.CrossFade("Crouch", 0.2f);
            }
            else
            {
                FPSCapsuleAnimator.CrossFade("Idle", 0.2f);
                bodyAnimator.CrossFade("ArmsIdle", 0.2f);
            }
        }

        // Only yaw is copied, so the capsule turns with the camera but stays upright.
        FPSCapsule.transform.eulerAngles = new Vector3(0, playerCam.transform.eulerAngles.y, 0);

        //bullets
        if (Input.GetMouseButtonUp(0) && activeWeapon != FPSWeaponEnum.NONE)
        {   
            // Release, press and hold are checked in that order, so on the press frame both
            // pullTrigger and attack run. Ammo is passed by reference so FPSWeapon can change the
            // counts.
            weaponScript.releaseTrigger(activeWeapon, playerCam, lowerSpine, humanScript, ref weaponsAmmo, damageOverrideScript.getMultiplier());
        }

        if (Input.GetMouseButtonDown(0) && activeWeapon != FPSWeaponEnum.NONE)
        {
            weaponScript.pullTrigger(activeWeapon, playerCam, lowerSpine, humanScript, ref weaponsAmmo, damageOverrideScript.getMultiplier());
        }

        if (Input.GetMouseButton(0) && activeWeapon != FPSWeaponEnum.NONE)
        {
            weaponScript.attack(activeWeapon, playerCam, lowerSpine, humanScript, ref weaponsAmmo, damageOverrideScript.getMultiplier());
        }

        //weapon scroll
        if (Mathf.Abs(Input.mouseScrollDelta.y) > 0.5f)
        {
            // With fewer than two weapons scrolling does nothing. The index wraps both ways: with
            // [A,B,C] and C active, scrolling up gives 3, which wraps to 0, so A is chosen. If the
            // active weapon is NONE, IndexOf gives -1, so up selects the first weapon and down the
            // last.
            if (weapons.Count > 1)
            {
                int index;
                if (Input.mouseScrollDelta.y > 0)
                {
                    index = weapons.IndexOf(activeWeapon) + 1;
                }
                else
                {
                    index = weapons.IndexOf(activeWeapon) - 1;
                }

                if (index>=weapons.Count)
                {
                    index = 0;
                }
                else if (index<0)
                {
                    index = weapons.Count - 1;
                }

                setActiveWeapon(weapons[index]);
            }
        }


}

    public override void processFPSPhysics()
    {
      
    }

    public override void initFPSExtra()
    {
        // Enables the capsule's collider for first-person play and hides the body skin;
        // exitFPSExtra reverses both.
        FPSCapsule.GetComponent<CapsuleCollider>().enabled = true;
        skin.enabled = false;
        // Caches the hands animator and FPSWeapon found under FPSDock/Weapons/HandsContainer;
        // processFPSCommands and setActiveWeapon rely on these.
        handsContainer = FPSDock.Find("Weapons").Find("HandsContainer");
        handsContainerAnimator = handsContainer.GetComponent<Animator>();
        weaponScript = handsContainer.GetComponent<FPSWeapon>();

        handsContainer.gameObject.SetActive(true);
        // Re-shows whatever weapon was active, which is NONE at start.
        weaponScript.showWeapon(activeWeapon);
    }

    public override void initFPS2Extra()
    {
    }

    public override void exitFPSExtra()
    {
        FPSCapsule.GetComponent<CapsuleCollider>().enabled = false;
        handsContainer.gameObject.SetActive(false);
        skin.enabled = true;
        // Play rather than CrossFade snaps both animators out of any crouch at once.
        FPSCapsuleAnimator.Play("Idle");
        bodyAnimator.Play("ArmsIdle");
    }

    public override Transform getFirstPersonDock()
    {
        return null;
    }

    public override Vector3 getFirstPersonDockOffset()
    {
        return new Vector3(0, 0, 0);
    }

    public override Transform getThirdPersonDock()
    {
        return dockPos;
    }

    public override Vector3 getThirdPersonDockOffset()
    {
        return new Vector3(0, 0, 0);
    }

    public override Rigidbody getMainRigidBody()
    {
        return FPSCapsule;
    }

    public override Vector3 getForwardDirection()
    {
        return FPSCapsule.transform.forward;
    }

    public override string getBulletCount()
    {
        if (activeWeapon == FPSWeaponEnum.NONE)
        {
            return "0";
        }

        // The key exists for any weapon made active in this class, because collectWeapon fills
        // weaponsAmmo before calling setActiveWeapon.
        return "" + weaponsAmmo[activeWeapon];
    }

    /// <summary>
    /// Collecting a weapon already held adds no list entry, only ammo, and still switches to it;
    /// for example, two pickups of 10 and 5 leave one entry with 15 rounds. setActiveWeapon needs
    /// the FPSWeapon cached by initFPSExtra.
    /// </summary>
    public void collectWeapon(FPSWeaponEnum weapon, int bulletCount)
    {
        if (!weapons.Contains(weapon))
        {
            weapons.Add(weapon);
        }

        collectAmmo(weapon, bulletCount);

        setActiveWeapon(weapon);
    }

    public void collectAmmo(FPSWeaponEnum weapon, int bulletCount)
    {
        //add to count
        if (weaponsAmmo.ContainsKey(weapon))
        {
            weaponsAmmo[weapon] = weaponsAmmo[weapon] + bulletCount;
        }
        //new weapon
        else
        {
            weaponsAmmo.Add(weapon, bulletCount);
        }
    }

    public void collectCoin(FPSWeaponEnum weapon, int bulletCount)
    {
    }

    public void collectHeal(int Heal)
    {
        // Healing goes through the damage processor as negative damage: a Heal of 50 is sent as
        // -50.
        humanScript.damageProcessorScript.processDamageExtra(-Heal);
    }

    private void setActiveWeapon(FPSWeaponEnum weapon)
    {
        activeWeapon = weapon;
        weaponScript.showWeapon(activeWeapon);
    }

    public void setIsTransfer(bool transfer )
    {
        // The flag is only stored and returned here.
        isTransfer = transfer;
    }

    public bool getIsTransfer()
    {
        return isTransfer;
    }
    //**********************
    override public bool isNeedBullet()
    {
        return false;
    }
}
