/*
 * Launches homing MiniMissiles at the closest enemy. State 1 waits for an enemy. In state 2,
 * attackState 1 waits until the enemy is within 40 units and schedules the first shot 0 to 1 s
 * out, unless a later shot is already pending. attackState 2 falls back beyond 42 units. Each time
 * its timer passes, it schedules the next shot 4 to 6 s later, opens the door and launches a
 * missile 0.3 s afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileLauncher2 : IAttachedWeapon
{

    public EnemySearcher enemySearcherScript;
    public GameObject missilePrefab;
    public Transform missileRef;
    public Animator doorAnimator;

    private int attackState = 1;
    private int state = 1;
    private float nextTimeToShoot = 0;

    protected override void process() {
        if (state == 1) {
            if (enemySearcherScript.getClosestEnemy() != null) {
                attackState = 1;
                state = 2;
            }
        } else if (state == 2) {
            if (enemySearcherScript.getClosestEnemy() == null) {
                state = 1;
            } else {
                if (attackState == 1) {
                    // The 40 and 42 unit thresholds leave a 2-unit gap, so range changes near the
                    // edge do not flip attackState every frame.
                    if (Vector3.Distance(enemySearcherScript.getClosestDamagePointPosition(), transform.position) < 40) {
                        if (Time.timeSinceLevelLoad > nextTimeToShoot) {
                            nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0f, 1f);
                        }
                        attackState = 2;
                    }
                } else if (attackState == 2) {
                    if (Vector3.Distance(enemySearcherScript.getClosestDamagePointPosition(), transform.position) > 42) {
                        attackState = 1;
                    }
                    if (Time.timeSinceLevelLoad > nextTimeToShoot) {
                        nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(4f, 6f);
                        doorAnimator.Play("Open");
                        StartCoroutine(launchMissile(0.3f));
                    }
                }
            }
        }
    }

    protected override void activateExtra() {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);
    }

    protected override void deactivateExtra() {
        Destroy(enemySearcherScript);
    }

    public override float getPrice() {
        return 60f;
    }

    IEnumerator launchMissile(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // If the target disappeared during the door delay, no missile is spawned.
        if (enemySearcherScript.getClosestDamagePoint() == null) {
            yield break;
        }
        GameObject missile = Instantiate(missilePrefab, missileRef.position, missileRef.rotation);
        // The missile is parented to the animal and starts with the owner body's velocity, so it
        // leaves moving with the launcher.
        missile.transform.parent = animalScript.transform;
        MiniMissile miniMissile = missile.GetComponent<MiniMissile>();
        miniMissile.setTarget(enemySearcherScript.getClosestDamagePoint().transform);
        miniMissile.setAnimal(animalScript);
        miniMissile.overrideDamage(damageMultiplier);
        missile.GetComponent<Rigidbody>().velocity = parentRigidBody.velocity;
    }

}
