/*
 * Flies a small homing rocket. It first climbs toward a point 15 units above its launch spot,
 * offset up to 2 units horizontally. After 0.3 s it enables its trigger collider and switches to
 * chasing the target. It detonates within 1 unit of the target, when the target is gone, on
 * trigger contact with an object not on layer 18 and not sharing its name, or 5 s after Start.
 * Detonation activates the explosion, detaches the explosion and smoke so they outlive the rocket,
 * and destroys the rocket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniMissile : MonoBehaviour
{

    public Transform rocketMesh;
    public Transform directionRef;
    public ParticleSystem smoke;
    public MineExplosion explosionScript;
    public Collider missileTriggerCollider;
    public Rigidbody rocketRigidBody;

    private bool goTowardsTarget = false;
    private Transform target;
    private Vector3 effectiveTarget;

    void Start() {
        effectiveTarget = transform.position + new Vector3(Util.rand(-2f, 2f), 15, Util.rand(-2f, 2f));
        StartCoroutine(activateTrigger(0.3f));
        StartCoroutine(activateFailSafeDetonation(5f));
    }

    void FixedUpdate() {

        if (goTowardsTarget && target != null) {
            effectiveTarget = target.position;
        }

        // A null target detonates at once, so setTarget must be called before the first physics
        // step; MissileLauncher2 does so right after Instantiate.
        if (target == null || Vector3.Distance(transform.position, target.position) < 1f) {
            detonate();
        }

        directionRef.LookAt(effectiveTarget);
        // The mesh turns at up to 360 deg/s toward directionRef. Thrust of 50 is added only while
        // forward speed is under 20, which holds it near that speed.
        rocketMesh.rotation = Quaternion.RotateTowards(rocketMesh.rotation, directionRef.rotation, Time.deltaTime * 360);

        if (rocketMesh.InverseTransformDirection(rocketRigidBody.velocity).z < 20) {
            rocketRigidBody.AddForce(rocketMesh.forward * 50);
        }
    }

    IEnumerator activateTrigger(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        goTowardsTarget = true;
        missileTriggerCollider.enabled = true;
    }

    IEnumerator activateFailSafeDetonation(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.layer != 18 && collider.gameObject.name != name) {
            detonate();
        }
    }

    private void detonate() {
        explosionScript.gameObject.SetActive(true);
        explosionScript.transform.parent = transform.parent;
        smoke.transform.parent = transform.parent;
        smoke.GetComponent<TimedDestroyer>().enabled = true;
        smoke.Stop();
        Destroy(gameObject);
    }

    public void setTarget(Transform target) {
        this.target = target;
    }

    public void setAnimal(IAnimal animal) {
        explosionScript.ownerAnimal = animal;
    }

    /// <summary>
    /// Multiplies the explosion's maxDamage, so repeated calls compound.
    /// </summary>
    public void overrideDamage(float multiplier) {
        explosionScript.maxDamage = explosionScript.maxDamage * multiplier;
    }

}
