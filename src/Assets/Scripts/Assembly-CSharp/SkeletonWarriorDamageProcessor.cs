/*
 * Handles the skeleton warrior's death on top of the shared damage processor, starting from 400
 * health. On death it plays a sound, lowers the living count and detaches any sword, shield and
 * helmet that are set. It then removes the hit objects, eases the animators to idle and scatters
 * the bones. The animators are removed after 1 s and a blood pool is shown after 3 s.
 */
using System.Collections;
using UnityEngine;

public class SkeletonWarriorDamageProcessor : IDamageTakerProcessor
{
    public PrimatesRigidBodyControl rigidBodyControl;
    public JointAngleCopyHumans jointAngleCopy;
    public SkeletonWarriorJointStrengthControl jointStrengthControl;
    public AudioClip dieSound;
    
    public Sword sword;
    public DetachableWeapon shield;
    public DetachableWeapon helmet;

    public Animator legsAnimator;
    public Animator armsAnimator;
    public Animator headAnimator;

    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GameObject damageTaker9;
    public GameObject damageTaker10;
    public GameObject damageTaker11;
    public GameObject damageTaker12;
    public GameObject damageTaker13;
    public GameObject damageTaker14;
    public GameObject damageTaker15;
    public GameObject damageTaker16;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 400.0f;
    }

    public override void processDeathExtra()
    {
        // The sound is queued at the death position before anything is torn down.
        AudioManager.addAudioJob(new AudioJob(dieSound, transform.position, 0.5f, 0.7f));
        animalScript.decreaseAliveCount();

        // Each piece is optional; a null reference is skipped, so warriors without a shield or
        // helmet die the same way.
        if (sword != null)
        {
            sword.detach();
        }

        if (shield != null)
        {
            shield.detach();
        }

        if (helmet != null)
        {
            helmet.detach();
        }

        // Removes only the JointAngleCopyHumans component, then the sixteen hit objects whole.
        Destroy(jointAngleCopy);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);
        Destroy(damageTaker15);
        Destroy(damageTaker16);

        // These cross-fades are issued before scatterBones and have one second to blend before
        // destroyAnimators removes the animators.
        legsAnimator.CrossFade("LegsIdle", 0.2f);
        armsAnimator.CrossFade("ArmsIdle", 0.2f);
        headAnimator.CrossFade("HeadIdle", 0.2f);

        // The only joint call on this death; no masses are changed and no total is recomputed.
        jointStrengthControl.scatterBones();

        StartCoroutine(destroyAnimators(1.0f));
        StartCoroutine(showBloodPool(3.0f));
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(legsAnimator);
        Destroy(armsAnimator);
        Destroy(headAnimator);
    }
}
