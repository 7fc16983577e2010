/*
 * Fires a charged lightning strike at the closest enemy. State 1 waits until the enemy is within
 * 35 units. State 2 waits for nextTimeToStrike, starts the ChargeUp animation and moves on. State
 * 3 waits 0.5 s, then raycasts up to 50 units toward the target point. Losing the enemy at any
 * point returns to state 1. A hit on an enemy deals 400 * damageMultiplier, sets a 2 to 2.5 s
 * cooldown, plays thunder, pushes the body with a TempForceApplier, and triggers the bolt and an
 * explosion.
 */
using UnityEngine;
using DigitalRuby.ThunderAndLightning;

public class LightningGun : IAttachedWeapon
{

    public Animator gunAnimator;
    public AudioClip thunderSound1;
    public AudioClip thunderSound2;
    public AudioClip thunderSound3;
    public EnemySearcher enemySearcherScript;
    public Transform lightningStart;
    public Transform lightningEnd;
    public LightningBoltPrefabScript lightningScript;
    public GameObject lightning;
    public GameObject lightningExplosionPrefab;
    public LayerMask hitLayer;

    private float nextTimeToStrike = 0;
    private float distance;

    private int state = 1;
    private float timeInState;
    private RaycastHit hit;

    protected override void process() {
        if (enemySearcherScript.getClosestEnemy() != null) {
            distance = Vector3.Distance(enemySearcherScript.getClosestDamagePointPosition(), transform.position);
            if (state == 1) {
                if (distance < 35f) {
                    // A strike time still in the future is kept, so leaving and re-entering range
                    // cannot shorten a cooldown. Only an expired one is replaced with a 0 to 0.5 s
                    // delay.
                    if (Time.timeSinceLevelLoad > nextTimeToStrike) {
                        nextTimeToStrike = Time.timeSinceLevelLoad + Util.rand(0f, 0.5f);
                    }
                    state = 2;
                }
            } else if (state == 2) {
                // The gap between entering at 35 and leaving at 37 keeps the state from flipping
                // every frame at a single boundary.
                if (distance > 37f) {
                    state = 1;
                }
                if (Time.timeSinceLevelLoad > nextTimeToStrike) {
                    gunAnimator.CrossFade("ChargeUp", 0.2f);
                    timeInState = 0;
                    state = 3;
                }
            } else if (state == 3) {
                timeInState += Time.deltaTime;
                if (timeInState > 0.5f) {
                    // If the ray misses or hits something other than an enemy, nextTimeToStrike is
                    // not pushed forward. State 2 then charges again at once, giving a retry every
                    // 0.5 s.
                    if (Physics.Raycast(lightningStart.position, getTargetPoint() - lightningStart.position, out hit, 50, hitLayer)) {
                        DamageTaker damageTakerScript = hit.collider.GetComponent<DamageTaker>();
                        if (damageTakerScript != null && damageTakerScript.getTeam() != animalScript.getTeam()) {
                            nextTimeToStrike = Time.timeSinceLevelLoad + Util.rand(2f, 2.5f);
                            Util.playOneOfThreeSounds(thunderSound1, thunderSound2, thunderSound3, hit.point, 1f, 0.8f, "LightningGun", 0.05f);
                            damageTakerScript.dealDirectDamage(400 * damageMultiplier, animalScript);
                            lightningEnd.position = hit.point;
                            Rigidbody hittedRigidBody = Util.getRigidBody(damageTakerScript.transform);
                            if (hittedRigidBody != null) {
                                TempForceApplier tempForceApplier = hittedRigidBody.gameObject.AddComponent(typeof(TempForceApplier)) as TempForceApplier;
                                tempForceApplier.bodyToPush = hittedRigidBody;
                                tempForceApplier.force = 5000 * Vector3.Normalize(lightningEnd.position - lightningStart.position);
                                tempForceApplier.maxVelocity = 20;
                                tempForceApplier.time = 0.2f;
                            }
                            lightning.SetActive(true);
                            // The glow widens with range; a target 21 units away gives 2 + 21 / 7
                            // = 5.
                            lightningScript.GlowWidthMultiplier = 2 + distance / 7f;
                            lightningScript.Trigger();
                            GameObject explosion = (GameObject)Object.Instantiate(lightningExplosionPrefab, hit.point, Quaternion.identity);
                            explosion.transform.parent = animalScript.transform;
                        }
                    }
                    state = 2;
                }
            }
        } else {
            state = 1;
        }
    }

    private Vector3 getTargetPoint() {
        // Enemies lighter than 30 are aimed at their midpoint, and heavier ones at their closest
        // damage point.
        if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 30f) {
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        return enemySearcherScript.getClosestDamagePointPosition();
    }

    protected override void deactivateExtra() {
        Destroy(enemySearcherScript);
    }

    protected override void activateExtra() {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);
        // The bolt and its end point are moved under the animal, so the hit point written to
        // lightningEnd is held in the animal's frame rather than the gun's.
        lightning.transform.parent = animalScript.transform;
        lightningEnd.parent = animalScript.transform;
    }

    public override float getPrice() {
        return 100f;
    }

}
