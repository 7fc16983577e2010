/*
 * Works as a claw grab: on trigger contact it locks an enemy body to the piercer Rigidbody with a
 * ConfigurableJoint, bleeds it with timed damage, and releases it when the hold time runs out, the
 * joint breaks, the target dies or it leaves the trigger. Two extra behaviours sit on top of this.
 * While piercing is switched off, a touching enemy instead takes a single 150-damage hit, with a 3
 * s wait between hits. Up to eight extra colliders are hidden for the length of each hold. With
 * correction set, the grabbed body is also pulled toward the hook on every physics step.
 */
using UnityEngine;

public class ClawHook2 : MonoBehaviour {
    public BloodSplash blood;
    /// <summary>
    /// Becomes the joint's breakForce; a pull beyond it lets physics tear the joint off, and
    /// FixedUpdate then sees it as null and releases the target.
    /// </summary>
    public float maximumBiteForce;
    public float minTimeBetweenPiercing;
    /// <summary>
    /// Bounds for the random hold length drawn in startPiercing.
    /// </summary>
    public float minPierceTime;
    public float maxPierceTime;
    /// <summary>
    /// Spent as a fifth of this value every 0.2 s or later, so 100 becomes 20 per tick.
    /// </summary>
    public float damagePerSecond;
    public GameObject animalScriptObject;
    IAnimal animalScript;
    public Rigidbody piercerRigidBody;
    public OnHitSound optionalHitSound;
    public bool canBiteEvenIfBitten;
    public bool holdAfterDeath;
    public bool ignoreTriggerExit;
    public bool correction;
    bool IsCanPiercing = true;
    float nextTimeToDealPierceDamage;
    float pierceUntilTime;
    /// <summary>
    /// Shared by the grab cooldown and the 3 s single-hit wait, so either one also delays the
    /// other.
    /// </summary>
    float timeTillCanPierceAgain;
    bool isPiercing_;
    ConfigurableJoint pierceJoint;
    Collider piercedCollider;
    DamageTaker piercedDamageTaker;
    Rigidbody piercedRigidBody;
    RigidBodyBittenScript piercerBittenScript;
    RigidBodyBittenScript bittenScript;

    /// <summary>
    /// Objects whose GameObjects are deactivated while a grab holds and reactivated on release;
    /// unassigned slots are skipped.
    /// </summary>
    public Collider collider1;
    public Collider collider2;
    public Collider collider3;
    public Collider collider4;
    public Collider collider5;
    public Collider collider6;
    public Collider collider7;
    public Collider collider8;
    // Start is called before the first frame update
    void Start() {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
        piercerBittenScript = piercerRigidBody.GetComponent<RigidBodyBittenScript>();
        if (piercerBittenScript == null) {
            piercerBittenScript = piercerRigidBody.gameObject.AddComponent<RigidBodyBittenScript>();
            piercerBittenScript.init();
        }
        stopBloodFlow();
    }

    void FixedUpdate() {
        if (isPiercing_) {
            if (piercedDamageTaker.isAnimalAlive() && pierceJoint != null) {
                if (pierceUntilTime > Time.timeSinceLevelLoad) {
                    if(correction) {
                        // Points from the grabbed body toward the hook, so the force pulls the
                        // body in and grows with the gap: 0.05 units apart gives a force of 500
                        // along that line.
                        Vector3 distance = transform.position - piercedRigidBody.transform.position;
                        piercedRigidBody.AddForce(distance*10000);
                    }
                    if (Time.timeSinceLevelLoad > nextTimeToDealPierceDamage) {
                        nextTimeToDealPierceDamage = Time.timeSinceLevelLoad + 0.2f;
                        piercedDamageTaker.dealDirectDamage(damagePerSecond / 5f, piercerRigidBody, animalScript);
                    }

                }

            }
            // A dead target is held until the hold time ends only when holdAfterDeath is set.
            if (pierceJoint == null || Time.timeSinceLevelLoad > pierceUntilTime || (!piercedDamageTaker.isAnimalAlive() && !holdAfterDeath)) {
                stopPiercing();
            }
        } else if (pierceJoint != null) {
            Destroy(pierceJoint);
        }
    }

    void OnTriggerEnter(Collider other) {
        if (IsCanPiercing) {
            // This code adds its joints to the grabbed body, so a hook holding this piercer's body
            // adds one here. More than one blocks a new grab unless canBiteEvenIfBitten is set.
            if (!isPiercing_ && (piercerRigidBody.GetComponents<ConfigurableJoint>().Length <= 1 || canBiteEvenIfBitten) && Time.timeSinceLevelLoad > timeTillCanPierceAgain) {
                DamageTaker damageTaker = other.GetComponent<DamageTaker>();
                if (damageTaker != null && damageTaker.getTeam() != animalScript.getTeam()) {
                    startPiercing(other, damageTaker);
                }
            }
        }else if (Time.timeSinceLevelLoad > timeTillCanPierceAgain) {
            timeTillCanPierceAgain = Time.timeSinceLevelLoad + 3f;
            DamageTaker damageTaker = other.GetComponent<DamageTaker>();
            if (damageTaker != null && damageTaker.getTeam() != animalScript.getTeam()) {
                damageTaker.dealDirectDamage(150f, piercerRigidBody, animalScript);
            }
        }
    }
    public void SetPiercingActive(bool active) {
        IsCanPiercing = active;
    }
    void OnTriggerExit(Collider other) {
        if (!ignoreTriggerExit) {
            DamageTaker damageTaker = other.GetComponent<DamageTaker>();
            if (damageTaker != null && piercedDamageTaker != null && (damageTaker == piercedDamageTaker)) {
                stopPiercing();
            }
        }
    }
    /// <summary>
    /// Order matters here: the damage taker is stored before startBloodFlow reads its blood type,
    /// and the joint exists before correction moves the body onto the hook.
    /// </summary>
    void startPiercing(Collider other, DamageTaker damageTaker) {
        isPiercing_ = true;
        if (optionalHitSound != null) {
            optionalHitSound.playHitSound();
        }
        piercedDamageTaker = damageTaker;
        piercedCollider = other;
        startBloodFlow();
        transform.localScale = new Vector3(1f, 1.5f, 1f);
        piercedRigidBody = getRigidBodyFromDamageTaker(other);
        pierceJoint = piercedRigidBody.gameObject.AddComponent<ConfigurableJoint>();
        pierceJoint.xMotion = ConfigurableJointMotion.Locked;
        pierceJoint.yMotion = ConfigurableJointMotion.Locked;
        pierceJoint.zMotion = ConfigurableJointMotion.Locked;
        pierceJoint.angularXMotion = ConfigurableJointMotion.Locked;
        pierceJoint.angularYMotion = ConfigurableJointMotion.Locked;
        pierceJoint.angularZMotion = ConfigurableJointMotion.Locked;
        pierceJoint.breakForce = maximumBiteForce;
        pierceJoint.connectedBody = piercerRigidBody;
        bittenScript = piercedRigidBody.GetComponent<RigidBodyBittenScript>();
        if (bittenScript == null) {
            bittenScript = piercedRigidBody.gameObject.AddComponent<RigidBodyBittenScript>();
            bittenScript.init();
        }
        // Both bodies gain each other's initial mass while joined; stopPiercing subtracts exactly
        // these amounts and relies on bittenScript still pointing at the same script.
        piercerBittenScript.addMass(bittenScript.getInitMass());
        bittenScript.addMass(piercerBittenScript.getInitMass());
        // With 2 and 4, the hold ends between 2 and 4 seconds after the grab.
        pierceUntilTime = Time.timeSinceLevelLoad + UnityEngine.Random.Range(minPierceTime, maxPierceTime);

        if (correction) {
            piercedRigidBody.transform.position = transform.position;
        }

        // Hidden for the hold and restored in stopPiercing; if this object is destroyed mid-hold,
        // OnDestroy restores them through stopPiercing.
        if (collider1 != null) {
            collider1.gameObject.SetActive(false);
        }
        if (collider2 != null) {
            collider2.gameObject.SetActive(false);
        }
        if (collider3 != null) {
            collider3.gameObject.SetActive(false);
        }
        if (collider4 != null) {
            collider4.gameObject.SetActive(false);
        }
        if (collider5 != null) {
            collider5.gameObject.SetActive(false);
        }
        if (collider6 != null) {
            collider6.gameObject.SetActive(false);
        }
        if (collider7 != null) {
            collider7.gameObject.SetActive(false);
        }
        if (collider8 != null) {
            collider8.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Guarded by isPiercing_, so repeated calls undo the masses, scale and colliders only once and
    /// restart the cooldown only on a real release.
    /// </summary>
    public void stopPiercing() {
        if (isPiercing_) {
            isPiercing_ = false;
            stopBloodFlow();
            transform.localScale = new Vector3(1f, 1f, 1f);
            if (pierceJoint != null) {
                Destroy(pierceJoint);
            }
            piercerBittenScript.removeMass(bittenScript.getInitMass());
            bittenScript.removeMass(piercerBittenScript.getInitMass());
            timeTillCanPierceAgain = Time.timeSinceLevelLoad + minTimeBetweenPiercing;

            if (collider1 != null) {
                collider1.gameObject.SetActive(true);
            }
            if (collider2 != null) {
                collider2.gameObject.SetActive(true);
            }
            if (collider3 != null) {
                collider3.gameObject.SetActive(true);
            }
            if (collider4 != null) {
                collider4.gameObject.SetActive(true);
            }
            if (collider5 != null) {
                collider5.gameObject.SetActive(true);
            }
            if (collider6 != null) {
                collider6.gameObject.SetActive(true);
            }
            if (collider7 != null) {
                collider7.gameObject.SetActive(true);
            }
            if (collider8 != null) {
                collider8.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Replaces the cooldown end outright, which also moves the single-hit wait and can shorten a
    /// longer wait.
    /// </summary>
    public void disableTemporarily(float time) {
        timeTillCanPierceAgain = Time.timeSinceLevelLoad + time;
    }
    /// <summary>
    /// Looks at the collider's own object and then at most four parents in turn, returning null
    /// when none has a Rigidbody; each parent up to the level reached must exist.
    /// </summary>
    Rigidbody getRigidBodyFromDamageTaker(Collider other) {
        Rigidbody rigidbody = other.GetComponent<Rigidbody>();
        if (rigidbody == null) {
            Transform transform = other.transform.parent;
            rigidbody = transform.GetComponent<Rigidbody>();
            if (rigidbody == null) {
                transform = transform.parent;
                rigidbody = transform.GetComponent<Rigidbody>();
                if (rigidbody == null) {
                    transform = transform.parent;
                    rigidbody = transform.GetComponent<Rigidbody>();
                    if (rigidbody == null) {
                        transform = transform.parent;
                        rigidbody = transform.GetComponent<Rigidbody>();
                    }
                }
            }
        }
        return rigidbody;
    }
    public bool isPiercing() {
        return isPiercing_;
    }
    void OnDestroy() {
        stopPiercing();
    }
    /// <summary>
    /// Return data for the latest target, which is kept after release; before any grab, the getters
    /// that read bittenScript or piercedDamageTaker throw.
    /// </summary>
    public float getPiercedRigidBodyMass() {
        return bittenScript.getInitMass();
    }
    public float getPiercedAnimalMass() {
        return piercedDamageTaker.getAnimalScript().getAnimalMass();
    }
    public Collider getPiercedCollider() {
        return piercedCollider;
    }
    public Rigidbody getPiercedRigidBody() {
        return piercedRigidBody;
    }
    public IAnimal getPiercedAnimalScript() {
        return piercedDamageTaker.getAnimalScript();
    }
    public DamageTaker getPiercedDamageTaker() {
        return piercedDamageTaker;
    }
    public void overrideAnchor(Vector3 anchorPos) {
        pierceJoint.autoConfigureConnectedAnchor = false;
        pierceJoint.connectedAnchor = anchorPos;
    }
    void stopBloodFlow() {
        if (GameSettings.isGoreOn()) {
            if (blood != null) {
                blood.stopBloodFlow();
            }
        }
    }
    void startBloodFlow() {
        if (GameSettings.isGoreOn()) {
            if (blood != null) {
                blood.startBloodFlow(piercedDamageTaker.getBloodType());
            }
        }
    }

    public void ForceGetAnimalScript() {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
    }
}
