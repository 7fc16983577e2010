/*
 * Moves a rocket straight ahead once it is launched, and triggers its explosion on the first
 * qualifying trigger contact or after five seconds. A launcher must call setMissileLauncher and
 * setAnimal before launch, because launch reparents the rocket under mineScript.ownerAnimal and
 * contacts with the launcher are ignored. Detonation reparents the explosion and smoke trail to
 * the owner so they outlive the destroyed rocket.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket2 : MonoBehaviour {
    public Collider triggerCollider;
    public ParticleSystem smokeTrail;
    public GameObject explosion;
    public MineExplosion mineScript;
    public AudioClip sound;

    private Transform missileLauncher;
    private bool launched = false;
    private float speed;
    private Transform animalTransform;

    // Initialization
    private void Start() {
        // Speed grows with the square root of scale, so a scale of 4 gives 160 units per second.
        speed = 80f * Mathf.Sqrt(transform.lossyScale.x);
    }

    // Move forward once launched
    private void FixedUpdate() {
        if (launched) {
            // Moves the transform directly on each physics step rather than through a rigidbody.
            transform.position = transform.position + transform.forward * speed * Time.deltaTime;
        }
    }

    public void launch() {
        launched = true;
        triggerCollider.enabled = true;
        smokeTrail.Play();
        // Setting parent keeps the world position, so the rocket leaves its launcher slot without
        // jumping.
        transform.parent = mineScript.ownerAnimal.transform;

        // Fail safe to remove rocket
        StartCoroutine(activateFailSafeDetonation(5f));

        // Play launch sound
        Util.playSound(sound, transform.position, 1f, 0.8f, "Rocket2Trail", 0.1f);
    }

    // Set missile launcher 
    public void setMissileLauncher(Transform missileLauncher) {
        this.missileLauncher = missileLauncher;
    }

    // Set owner of rocket
    public void setAnimal(IAnimal animal) {
        mineScript.ownerAnimal = animal;
        animalTransform = animal.transform;
    }

    // Override damage
    public void overrideDamage(float multiplier) {
        // Multiplies in place, so a maxDamage of 100 with a multiplier of 2 becomes 200.
        mineScript.maxDamage = mineScript.maxDamage * multiplier;
    }

    private IEnumerator activateFailSafeDetonation(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    private void OnTriggerEnter(Collider other) {
        // Before launch the trigger does nothing, so contacts while the rocket sits in the
        // launcher are ignored.
        if (launched) {
            // Check that it doesn't hit wall or missile launcher
            if (other.gameObject.layer != 18 && !other.transform.IsChildOf(missileLauncher)) {
                detonate();
            }
        }
    }

    // Detonate once hit
    private void detonate() {
        // Explode
        explosion.transform.parent = animalTransform;
        explosion.SetActive(true);

        // Smoke trail
        smokeTrail.transform.parent = animalTransform;
        // Enabling the TimedDestroyer lets the detached trail finish and then be removed.
        smokeTrail.GetComponent<TimedDestroyer>().enabled = true;
        smokeTrail.Stop();

        // Destroy rocket
        Destroy(this.gameObject);
    }
}
