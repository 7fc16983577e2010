/*
 * Fires missiles from two guns in turn, with a 2-second cooldown between accepted shots. Each shot
 * runs a timed chain of coroutines on one side: show the gun and play the arm sound, start aiming
 * after 0.2 s, fire at 1 s, start hiding at 1.5 s and finish hiding at 2 s. Update turns each
 * side's gun and turner toward reference transforms, which track the target while aiming and reset
 * to a local rest point while hiding. The left side uses the index-2 parts and the right side the
 * index-1 parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileLauncher : MonoBehaviour
{
    /// <summary>
    /// Read when each missile spawns, 1 second after the shot starts, so a change during that delay
    /// still applies.
    /// </summary>
    private float damageMultiplier = 1;

    public Transform animal;
    public IAnimal animalScript;

    // Aiming parts
    public Transform gun1;
    public Transform gun2;
    public Transform turner1;
    public Transform turner2;
    public Transform gunRef1;
    public Transform gunRef2;
    public Transform turnerRef1;
    public Transform turnerRef2;
    public ParticleSystem leftFlash;
    public ParticleSystem rightFlash;
    public Animator leftGunAnimator;
    public Animator rightGunAnimator;

    // Missile
    public GameObject missilePrefab;
    public Transform missileLeftPos;
    public Transform missileRightPos;

    // Audio
    public AudioClip shootSoundClip;
    public AudioClip armSoundClip;

    /// <summary>
    /// Set by shoot just after the side sequence starts; aiming reads it only 0.2 seconds later.
    /// </summary>
    private Transform target;

    private bool aimingLeft;
    private bool aimingRight;

    private bool hidingLeft;
    private bool hidingRight;

    private bool shootFromLeft;

    private float timeTillCanShootAgain;

    private void Start()
    {
        // A random starting side; shoot then alternates.
        if (Random.Range(0f, 1f) > 0.5f)
        {
            shootFromLeft = true;
        }
        else
        {
            shootFromLeft = false;
        }
    }

    /// <summary>
    /// Step sizes scale with frame time: the gun turns 180°/s while aiming and 360°/s while hiding,
    /// and the turner always turns 360°/s. At 60 fps the gun turns 3° per frame while aiming.
    /// </summary>
    private void Update()
    {
        if (aimingRight)
        {
            gunRef1.position = target.position;
            turnerRef1.position = target.position;
            Util.rotateTowardsOnYPlane(gun1, gunRef1, Time.deltaTime * 180);
            Util.rotateTowardsOnYPlane(turner1, turnerRef1, Time.deltaTime * 360);
        }
        if (hidingRight)
        {
            Util.rotateTowardsOnYPlane(gun1, gunRef1, Time.deltaTime * 360);
            Util.rotateTowardsOnYPlane(turner1, turnerRef1, Time.deltaTime * 360);
        }
        if (aimingLeft)
        {
            gunRef2.position = target.position;
            turnerRef2.position = target.position;
            Util.rotateTowardsOnYPlane(gun2, gunRef2, Time.deltaTime * 180);
            Util.rotateTowardsOnYPlane(turner2, turnerRef2, Time.deltaTime * 360);
        }
        if (hidingLeft)
        {
            Util.rotateTowardsOnYPlane(gun2, gunRef2, Time.deltaTime * 360);
            Util.rotateTowardsOnYPlane(turner2, turnerRef2, Time.deltaTime * 360);
        }
    }

    public void shoot(Transform target)
    {
        // Calls during the cooldown are ignored and do not update the target. A shot accepted at
        // t=5 blocks further shots until after t=7, which matches the 2-second side sequence.
        if (Time.timeSinceLevelLoad > timeTillCanShootAgain)
        {
            timeTillCanShootAgain = Time.timeSinceLevelLoad + 2;

            if (shootFromLeft)
            {
                shootLeft();
            }
            else
            {
                shootRight();
            }

            shootFromLeft = !shootFromLeft;

            this.target = target;
        }
    }

    public void setDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
    }

    private void shootLeft()
    {
        AudioManager.addAudioJob(new AudioJob(armSoundClip, transform.position, 0.2f, 0.8f));

        leftGunAnimator.Play("Show");
        StartCoroutine(startAimingLeft(0.2f));
        StartCoroutine(shootLeft(1f));
        StartCoroutine(startHidingGunLeft(1.5f));
    }

    private IEnumerator startAimingLeft(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        aimingLeft = true;
    }

    private IEnumerator shootLeft(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        AudioManager.addAudioJob(new AudioJob(shootSoundClip, transform.position, 0.4f, 0.8f));

        leftFlash.Play();

        // The missile is parented to the animal and gets its owner and multiplier before its own
        // Start runs. On detonation its explosion moves under this same parent.
        GameObject missile = Instantiate(missilePrefab, missileLeftPos.position, missileLeftPos.rotation);
        missile.transform.parent = animal;
        EllieMissile missileScript = missile.GetComponent<EllieMissile>();
        missileScript.setAnimal(animalScript);
        missileScript.setDamageMultiplier(damageMultiplier);
    }

    private IEnumerator startHidingGunLeft(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        aimingLeft = false;
        hidingLeft = true;

        leftGunAnimator.Play("Hide");

        // A local point one unit along z gives the rest direction the hiding rotation turns back
        // to.
        gunRef2.localPosition = new Vector3(0, 0, 1);
        turnerRef2.localPosition = new Vector3(0, 0, 1);

        StartCoroutine(hidingLeftDone(0.5f));
    }

    private IEnumerator hidingLeftDone(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        hidingLeft = false;
    }

    private void shootRight()
    {
        AudioManager.addAudioJob(new AudioJob(armSoundClip, transform.position, 0.2f, 0.8f));

        rightGunAnimator.Play("Show");
        StartCoroutine(startAimingRight(0.2f));
        StartCoroutine(shootRight(1f));
        StartCoroutine(startHidingGunRight(1.5f));
    }

    private IEnumerator startAimingRight(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        aimingRight = true;
    }

    private IEnumerator shootRight(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        AudioManager.addAudioJob(new AudioJob(shootSoundClip, transform.position, 0.4f, 0.8f));

        rightFlash.Play();

        GameObject missile = Instantiate(missilePrefab, missileRightPos.position, missileRightPos.rotation);
        missile.transform.parent = animal;
        EllieMissile missileScript = missile.GetComponent<EllieMissile>();
        missileScript.setAnimal(animalScript);
        missileScript.setDamageMultiplier(damageMultiplier);
    }

    private IEnumerator startHidingGunRight(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        aimingRight = false;
        hidingRight = true;

        rightGunAnimator.Play("Hide");

        gunRef1.localPosition = new Vector3(0, 0, 1);
        turnerRef1.localPosition = new Vector3(0, 0, 1);

        StartCoroutine(hidingRightDone(0.5f));
    }

    private IEnumerator hidingRightDone(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        hidingRight = false;
    }
}
