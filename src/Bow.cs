/*
 * Fires arrows for an archer. shoot plays the bow and arm animations and, after 0.3 s, spawns an
 * arrow aimed at the target with distance-based spread and upward lift. A 0.2 s recoil push is set
 * up then and applied by FixedUpdate. cancelShot drops any pending shot, and detach turns the bow
 * into a loose physics object and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bow : MonoBehaviour
{
    private IAnimal animalScript;

    /// <summary>
    /// Set through setDamageMultiplier and applied to each new arrow's hitDamage.
    /// </summary>
    private float damageMultiplier = 1.0f;

    public HumanInfo info;

    public Transform animal;

    public Animator bowAnimator;

    public Animator armsAnimator;

    public Collider boxCollider;

    public GameObject colliders;

    public MiscWeapon weaponScript;

    public Rigidbody upperBody;

    public Transform palmRAngleTarget;

    public AudioClip shootSoundClip;

    public GameObject arrowPrefab;

    public Transform arrowPositionRef;

    /// <summary>
    /// Deadline in timeSinceLevelLoad seconds; FixedUpdate pushes the upper body along
    /// recoilDirection until it passes.
    /// </summary>
    private float timeUntilToRecoil;

    private Vector3 recoilDirection;

    private void Start()
    {
        animalScript = animal.GetComponent<IAnimal>();
    }

    private void FixedUpdate()
    {
        if (timeUntilToRecoil > Time.timeSinceLevelLoad)
        {
            upperBody.AddForce(recoilDirection * 30f);
        }
    }

    public void cancelShot()
    {
        // Stops a shootArrow still in its 0.3 s wait, so no arrow spawns; the animations already
        // started keep playing.
        StopAllCoroutines();
    }

    public void shoot(GameObject target)
    {
        bowAnimator.Play("BowShoot");
        armsAnimator.Play("ArmsShoot");
        StartCoroutine(shootArrow(0.3f, target));
    }

    private IEnumerator shootArrow(float waitTime, GameObject target)
    {
        yield return new WaitForSeconds(waitTime);
        AudioManager.addAudioJob(new AudioJob(shootSoundClip, palmRAngleTarget.transform.position, 1f, 0.5f));
        timeUntilToRecoil = Time.timeSinceLevelLoad + 0.2f;
        recoilDirection = -palmRAngleTarget.forward;
        float distanceToTarget = Vector3.Distance(palmRAngleTarget.position, target.transform.position);
        float spread = 0f;
        // No spread under 5 units, then linear growth: at 30 units (30-5)/25 = 1 gives up to ±0.5
        // horizontally and ±0.2 vertically; at 55 units the offsets double.
        spread = ((!(distanceToTarget < 5f)) ? ((distanceToTarget - 5f) / 25f) : 0f);
        Vector3 targetPosition = target.transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.2f, 0.2f), Random.Range(-0.5f, 0.5f)) * spread;
        float bowAmmoVelocity = 50f;
        float timeToTarget = distanceToTarget / bowAmmoVelocity;
        // Adds the vertical speed g·t/2 so gravity's drop over the flight time t roughly cancels:
        // at 25 units, t = 0.5 s and y ≈ 0.5·9.81·0.5 ≈ 2.45.
        float y = 0.5f * Physics.gravity.magnitude * timeToTarget;
        Vector3 a = new Vector3(0f, y, 0f);
        GameObject gameObject = Object.Instantiate(arrowPrefab, arrowPositionRef.position, arrowPositionRef.rotation);
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.Normalize(targetPosition - arrowPositionRef.position) * bowAmmoVelocity + a;
        // The arrow's -right axis is made to point at the target, matching how the velocity was
        // aimed.
        gameObject.transform.right = -Vector3.Normalize(targetPosition - arrowPositionRef.position);
        gameObject.transform.parent = animal;
        Arrow component = gameObject.GetComponent<Arrow>();
        component.team = info.getTeam();
        // Scales the new instance's own hitDamage, so the multiplier applies once per arrow.
        component.hitDamage *= damageMultiplier;
        component.archer = animalScript;
    }

    public void setDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
    }

    public void detach()
    {
        // Adds a 0.5 kg rigidbody and enables the box collider and weapon script so the bow falls
        // as a loose item. Destroying this component ends shots and recoil.
        base.transform.parent = animal;
        Rigidbody rigidbody = base.gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = 0.5f;
        rigidbody.angularDrag = 0.5f;
        boxCollider.enabled = true;
        weaponScript.enabled = true;
        Object.Destroy(colliders);
        Object.Destroy(this);
    }
}
