/*
 * Runs the harpoon hook as a five-state machine: 1 idle, 2 flying toward the target at hookSpeed,
 * 3 reeling back to hookRef, 4 attached and pulling, and 5 cooling down before idle again. Harpoon
 * calls setAnimalScript, setParentRigidBody and setScale before any shootHook, because the flight
 * and pull read the owner's team, transform, body and scale. setDead sends a flying or attached
 * hook back. Once the hook is idle and dead, the component destroys itself.
 */
using UnityEngine;

public class HarpoonHook : MonoBehaviour
{

    public AudioClip hookSound;
    public GameObject shootSound;
    public Transform velocityRef;
    public Transform hookRef;
    public Transform hook;
    public LayerMask hitLayer;

    private int state = 1;
    private float hookSpeed = 60f;
    private RaycastHit hit;
    private float timeInState;

    private Rigidbody hookedRigidBody;
    private IAnimal enemyScript;
    private float enemyMass;

    private bool dead = false;
    private IAnimal animalScript;
    private Transform animalTransform;
    private Rigidbody parentRigidBody;

    private Transform target;
    private float scale;

    void FixedUpdate() {
        if (state == 1) {
            if (dead) {
                Destroy(this);
            }
        } else if (state == 2) {
            // Flight gives up and reels in once the hook is farther from hookRef than the target
            // is, meaning it has passed or missed it, or once the owner is dead.
            if (Vector3.Distance(hook.position, hookRef.position) > Vector3.Distance(target.position, hookRef.position) || dead) {
                state = 3;
            } else {
                if (Physics.Raycast(hook.position, target.position - hook.position, out hit, 10, hitLayer)) {
                    // Like a bullet, a ray hit counts only within this step's travel, which is 60
                    // units/s times deltaTime.
                    if (hit.distance < Time.deltaTime * hookSpeed) {
                        DamageTaker damageTakerScript = hit.collider.GetComponent<DamageTaker>();
                        if (damageTakerScript != null && damageTakerScript.getTeam() != animalScript.getTeam()) {
                            AudioManager.addAudioJob(new AudioJob(hookSound, hit.point, 0.3f, 0.7f));
                            hookedRigidBody = Util.getRigidBody(hit.collider.transform);
                            enemyScript = damageTakerScript.getAnimalScript();
                            enemyMass = damageTakerScript.getAnimalScript().getAnimalMass();
                            hook.position = hit.point;
                            // Parenting the hook to the struck collider's parent keeps it stuck to
                            // the target as the target moves.
                            hook.parent = hit.collider.transform.parent;
                            timeInState = 0;
                            state = 4;
                        } else {
                            state = 3;
                        }
                    }
                }
            }
            // The hook advances only while still flying, so a hook that attached or turned back
            // this step stays where it was placed.
            if (state == 2) {
                hook.forward = target.position - hook.position;
                hook.position = hook.position + Vector3.Normalize(target.position - hook.position) * Time.deltaTime * hookSpeed;
            }
        } else if (state == 3) {
            if (Vector3.Distance(hook.position, hookRef.position) < Time.deltaTime * hookSpeed) {
                hook.position = hookRef.position;
                hook.forward = hookRef.forward;
                hook.parent = hookRef.parent;
                // timeInState is reused here as a countdown of 1.5 to 3 s for state 5.
                timeInState = Util.rand(1.5f, 3f);
                state = 5;
            } else {
                hook.position = hook.position + Vector3.Normalize(hookRef.position - hook.position) * Time.deltaTime * hookSpeed;
                hook.forward = hook.position - hookRef.position;
            }
        } else if (state == 4) {
            hook.forward = hook.position - hookRef.position;

            // The pull is zero within 1 unit, ramps linearly from 1 to 3 units, and is full beyond
            // that. With scale 1 and a distance of 2, the pull is 1500 * (2 - 1) / 2 = 750.
            float strength = 1500 * scale;
            float dist = Vector3.Distance(hookRef.position, hook.position);
            if (dist < 1f) {
                strength = 0;
            } else if (dist > 1f && dist < 3f) {
                strength = strength * (dist - 1f) / 2f;
            }
            velocityRef.forward = hook.position - hookRef.position;
            // velocityRef faces from hookRef to the hook, so a local z below -45 means the hooked
            // body is already closing on the owner faster than 45 units/s, and pulling stops.
            if (velocityRef.InverseTransformVector(hookedRigidBody.velocity - parentRigidBody.velocity).z < -45) {
                strength = 0;
            }
            // Equal and opposite forces draw the target toward hookRef and the owner's body toward
            // the hook.
            Vector3 force = Vector3.Normalize(hookRef.position - hook.position) * strength;
            hookedRigidBody.AddForceAtPosition(force, hook.position);
            parentRigidBody.AddForceAtPosition(-force, hookRef.position);

            timeInState += Time.deltaTime;
            // The hook lets go after 4 s, or when the owner or the hooked enemy dies. It is
            // reparented to the animal before reeling back.
            if (timeInState > 4f || dead || !enemyScript.isAlive()) {
                hook.parent = animalTransform;
                state = 3;
            }
        } else if (state == 5) {
            timeInState -= Time.deltaTime;
            if (timeInState < 0) {
                state = 1;
            }
        }
    }

    /// <summary>
    /// Ignored unless idle. The hook is detached from the arm and placed under the animal before
    /// flying.
    /// </summary>
    public void shootHook(Transform shootTarget) {
        if (state == 1) {
            shootSound.SetActive(true);
            target = shootTarget;
            hook.parent = animalTransform;
            state = 2;
        }
    }

    public void setAnimalScript(IAnimal animalScript) {
        this.animalTransform = animalScript.transform;
        this.animalScript = animalScript;
    }

    public void setParentRigidBody(Rigidbody parentRigidBody) {
        this.parentRigidBody = parentRigidBody;
    }

    public void setScale(float scale) {
        this.scale = scale;
    }

    public void setDead() {
        dead = true;
    }

    public int getState() {
        return state;
    }

}
