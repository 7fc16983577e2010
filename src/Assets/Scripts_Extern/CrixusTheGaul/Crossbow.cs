/*
 * Fires aimed crossbow bolts for a holder: shoot plays the shoot clip and, 0.35 s later,
 * shootArrow spawns an arrow. The arrow is aimed at the target with random spread and lift that
 * offsets gravity, and the holder gets pushed back. FixedUpdate applies that recoil to the upper
 * body for 0.2 s after each shot. cancelShot stops a pending shot, and detach turns the crossbow
 * into a loose physics object and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crossbow : MonoBehaviour {

    public Transform animal;
    public IAnimal animalScript;
    public Animator crossbowAnimator;
    public MiscWeapon weaponScript;
    public Rigidbody upperBody;
    public Transform palmRAngleTarget;

    public AudioClip shootSoundClip;

    public GameObject arrowPrefab;
    public Transform arrowPositionRef;

    private float timeUntilToRecoil;
    private Vector3 recoilDirection;

    /// <summary>
    /// Passed to each arrow when it spawns, so a change affects only later arrows.
    /// </summary>
    private float damageMultiplier = 1f;

    //---------------------------------
    // OVERRIDE FUNCTIONS
    //---------------------------------

    void FixedUpdate()
    {
        // Pushes along -palm forward with force 30 on every physics step while the 0.2 s recoil
        // window is open.
        if(timeUntilToRecoil > Time.timeSinceLevelLoad)
        {
            upperBody.AddForce(recoilDirection * 30);
        }
    }

    //---------------------------------
    // OTHER FUNCTIONS
    //---------------------------------

    public void cancelShot()
    {
        // Stops the pending shootArrow only if its 0.35 s wait has not yet elapsed; the clip
        // already started by Play keeps going.
        this.StopAllCoroutines();
    }

    public void shoot(GameObject target)
    {
        crossbowAnimator.Play("CrossbowShoot");
        StartCoroutine(shootArrow(0.35f, target));
    }

    IEnumerator shootArrow(float waitTime, GameObject target)
    {
        yield return new WaitForSeconds(waitTime);

        AudioManager.addAudioJob(new AudioJob(shootSoundClip, palmRAngleTarget.position, 1f, 0.5f));

        timeUntilToRecoil = Time.timeSinceLevelLoad + 0.2f;
        recoilDirection = -palmRAngleTarget.forward;

        float distanceFromArrowOrginalPositionToTarget1 = Vector3.Distance(palmRAngleTarget.position, target.transform.position);
        // A flight time estimated at 30 units/s scales the random spread, so farther targets get
        // more. For example, a target 15 away gives 0.5, so the x/z offset is within ±1 and the y
        // offset is 0.25–0.5.
        float time1 = distanceFromArrowOrginalPositionToTarget1 / 30f;

        Vector3 targetPosition = target.transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(0.5f, 1.0f), Random.Range(-2.0f, 2.0f)) * time1;
        float distanceFromArrowOrginalPositionToTarget2 = Vector3.Distance(palmRAngleTarget.position, targetPosition);

        float bowAmmoVelocity = 50f;
        // The real arrow speed is 50, so time2 is the expected time to reach the spread point.
        float time2 = distanceFromArrowOrginalPositionToTarget2 / bowAmmoVelocity;

        // An upward speed of 0.5·g·t cancels the 0.5·g·t² drop after time t. For example, a
        // distance of 25 gives t = 0.5 and about 2.45 extra upward speed.
        float yOffset = 0.5f * Physics.gravity.magnitude * time2;
        Vector3 correctionForce = new Vector3(0, yOffset, 0);

        // The arrow spawns at arrowPositionRef, while the distances above are measured from
        // palmRAngleTarget.
        GameObject arrow = Instantiate(arrowPrefab, arrowPositionRef.position, arrowPositionRef.rotation);
        arrow.GetComponent<Rigidbody>().velocity = Vector3.Normalize(targetPosition - arrowPositionRef.position) * bowAmmoVelocity + correctionForce;
        arrow.transform.forward = Vector3.Normalize(targetPosition - arrowPositionRef.position);

        arrow.transform.parent = animal;

        CrossbowArrow arrowScript = arrow.GetComponent<CrossbowArrow>();
        // The arrow's timer is set to 0.05 s before the estimated arrival.
        arrowScript.setTimeToDetonate(time2 - 0.05f);
        arrowScript.setAnimal(animalScript);
        arrowScript.overrideDamage(damageMultiplier);
    }

    public void setDamageMultiplier(float multiplier)
    {
        this.damageMultiplier = multiplier;
    }

    public void detach()
    {
        // Reparents the crossbow to the holder root, adds its own Rigidbody, enables the weapon
        // script and then removes this component, so no more shots or recoil happen.
        this.transform.parent = this.animal;

        Rigidbody rb = gameObject.AddComponent<Rigidbody>();
        rb.mass = 0.5f;
        rb.angularDrag = 0.5f;

        weaponScript.enabled = true;

        Destroy(this);
    }
}
