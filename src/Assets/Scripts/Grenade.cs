/*
 * Turns an attached grenade into a free physics body that steers toward a target, then releases
 * gas and later removes its effect objects. Callers run detach first, which creates the Rigidbody,
 * and then activate, which starts both timers. FixedUpdate reads that Rigidbody during the
 * 3-second steering window. gasReleased reports the flag that the delayed releaseGas coroutine
 * sets.
 */
using UnityEngine;
using System.Collections;

public class Grenade : MonoBehaviour {
    public ParticleSystem gas;
    public Animator sleepColliderAnimator;
    public Transform animal;
    public MiscWeapon weaponScript;
    public AudioClip gasHissingSound;

    private float timeToMoveUntil;
    private bool started = false;
    private bool gasReleasedFlag = false;
    private GameObject target;
    private Rigidbody grenRigidbody;

    void FixedUpdate() {
        if (started) {
            // Set every physics step so the gas emitter points straight up in world space, however
            // the grenade tumbles.
            gas.transform.forward = Vector3.up;
            if (timeToMoveUntil > Time.timeSinceLevelLoad) {
                // Force is added only while speed is below 5, so steering adds speed only below
                // that value. The velocity read comes first, so detach must have created
                // grenRigidbody by now. A null target gets no push.
                if ((grenRigidbody.velocity.magnitude < 5f) && (target != null)) {
                    grenRigidbody.AddForce(Vector3.Normalize(target.transform.position - transform.position) * 6f);
                }
            }
        }
    }

    public void activate(GameObject target) {
        this.target = target;
        started = true;
        // Steering lasts 3 s, the same delay releaseGas waits, so the push stops when the gas
        // starts.
        timeToMoveUntil = Time.timeSinceLevelLoad + 3f;
        StartCoroutine(this.releaseGas(3f));
        StartCoroutine(this.destroyGrenadeStuff(12f));
    }

    public void detach(Vector3 velocity) {
        transform.parent = animal;

        grenRigidbody = gameObject.AddComponent<Rigidbody>() as Rigidbody;
        grenRigidbody.mass = .3f;
        grenRigidbody.velocity = velocity;
        grenRigidbody.drag = 0.02f;
        grenRigidbody.angularDrag = 0.1f;

        weaponScript.enabled = true;
    }

    public bool gasReleased() {
        return gasReleasedFlag;
    }

    IEnumerator releaseGas(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        AudioManager.addAudioJob(new AudioJob(gasHissingSound, transform.position, 0.5f, 0.5f));
        gasReleasedFlag = true;
        gas.Play();
        sleepColliderAnimator.Play("GrenadeStart");
    }

    IEnumerator destroyGrenadeStuff(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // After 12 s the animator object, the gas object and this component are destroyed. The
        // grenade GameObject and its Rigidbody stay in the scene.
        Destroy(sleepColliderAnimator.gameObject);
        Destroy(gas.gameObject);
        Destroy(this);
    }
}
