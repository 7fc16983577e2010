/*
 * Flies a single homing rocket in timed phases and blows it up on contact or after a time limit.
 * Start queues the launch sound, aims 100 units straight ahead and schedules coroutines. At 0.2 s
 * the aim moves to a random point above and beside the launch spot, at 0.5 s the trigger collider
 * turns on, at 1.5 s homing begins, and at 5 s the rocket detonates regardless. FixedUpdate steers
 * the mesh toward effectiveTarget and thrusts it while its forward speed is low. setTarget must
 * have run before homing starts, because homing reads the target's position every step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour {

    public Transform rocketMesh;
    public Transform directionRef;
    public ParticleSystem smoke;
    public GameObject explosion;
    public MineExplosion explosionScript;
    public Collider triggerCollider;
    public Rigidbody rocketRigidBody;
    public AudioClip rocketLaunchSound;

    GameObject target;
    Vector3 effectiveTarget;
    bool movingTowardsTarget;

    void Start() {
        AudioManager.addAudioJob(new AudioJob(rocketLaunchSound, transform.position, 1.0f, 0.5f));
        effectiveTarget = transform.position + transform.forward * 100f;
        StartCoroutine(startMovingUp(0.2f));
        StartCoroutine(activateTrigger(0.5f));
        StartCoroutine(startMovingTowardsTarget(1.5f));
        StartCoroutine(activateFailSafeDetonation(5.0f));
    }

    void FixedUpdate() {
        // Homing can also start early, once the rocket comes within 1 unit of the climb point.
        if (movingTowardsTarget) {
            effectiveTarget = target.transform.position;
            if (Vector3.Distance(transform.position, effectiveTarget) < 1f) {
                detonate();
            }
        } else {
            if (Vector3.Distance(transform.position, effectiveTarget) < 1f) {
                movingTowardsTarget = true;
            }
        }

        rotateTowardsTarget();

        // Velocity is taken in the mesh's own frame, so z is the speed along the nose.
        if (rocketMesh.InverseTransformDirection(rocketRigidBody.velocity).z < 22f) {
            rocketRigidBody.AddForce(rocketMesh.forward * 50f);
        }

    }

    public void setTarget(GameObject target) {
        this.target = target;
    }

    public void setAnimal(IAnimal animal) {
        explosionScript.ownerAnimal = animal;
    }

    public void overrideDamage(float multiplier) {
        // Multiplies, so repeated calls compound: 2 and then 1.5 gives three times the prefab
        // damage.
        explosion.GetComponent<MineExplosion>().maxDamage *= multiplier;
    }

    void rotateTowardsTarget() {
        directionRef.LookAt(effectiveTarget);
        // Turns the nose by at most 5 radians per second, e.g. 0.1 rad in a 0.02 s step, and keeps
        // the vector's length.
        Vector3 newDir = Vector3.RotateTowards(rocketMesh.forward, directionRef.forward, 5f * Time.deltaTime, 0f);
        rocketMesh.rotation = Quaternion.LookRotation(newDir);
    }

    IEnumerator activateFailSafeDetonation(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    IEnumerator activateTrigger(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        triggerCollider.enabled = true;
    }

    IEnumerator startMovingUp(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // Example: about 8 up, 5 forward and 2 to one side, chosen at random.
        effectiveTarget = transform.position + Vector3.up * Random.Range(7f, 9f) + transform.forward * Random.Range(4f, 6f) + transform.right * Random.Range(1f, 3f) * Util.negOrPos();
    }

    IEnumerator startMovingTowardsTarget(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        movingTowardsTarget = true;
    }

    void OnTriggerEnter(Collider other) {
        // Ignores layer 18 and any object with this rocket's name, so a sibling rocket from the
        // same prefab does not set it off.
        if (other.gameObject.layer != 18 && other.gameObject.name != name) {
            detonate();
        }
    }

    /// <summary>
    /// Explosion and smoke are moved to the rocket's parent first so they outlive Destroy. The
    /// smoke stops emitting and its TimedDestroyer removes it later.
    /// </summary>
    private void detonate() {
        explosion.SetActive(true);
        explosion.transform.parent = transform.parent;
        smoke.transform.parent = transform.parent;
        smoke.GetComponent<TimedDestroyer>().enabled = true;
        smoke.Stop();
        Destroy(gameObject);
    }
}
