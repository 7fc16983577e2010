/*
 * Aims a jointed launcher at the closest enemy and fires volleys of four rockets. Start scales the
 * launcher's mass and joint drive by the cube of its size and loads one Rocket2 into each slot.
 * process switches between searching and aiming: each call it turns the joint toward the target,
 * and it fires once the cooldown has passed and the target is both in range and inside an angle
 * that narrows with distance. Each volley spreads its four launches over about a second and
 * reloads two seconds later. Deactivation stops the aiming and, when detaching, leaves the
 * launcher loose on the animal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RocketLauncher : IAttachedWeapon {
    /* PARTS & PROPERTIES */
    public EnemySearcher enemySearcherScript;
    public GameObject rocketPrefab;
    public Transform launcher;
    public Rigidbody launcherRigidBody;
    public ConfigurableJoint launcherJoint;
    public Transform launcherAimDir;
    public Transform rocketPos1, rocketPos2, rocketPos3, rocketPos4;

    public GameObject delRef1, delRef2, delRef3;

    /* PRIVATE VARIABLES */

    private float distaceToTarget;
    private float nextTimeToShoot = 0;
    private int state = 1;  // State currently in: 1(search for enemies), 2(chasing enemy animal) 
    /// <summary>
    /// Replaced at each reload. A rocket launched earlier has already reparented itself to the
    /// owner.
    /// </summary>
    private Rocket2 rocket1, rocket2, rocket3, rocket4;
    private float scale3D;
    /// <summary>
    /// Picked once per launcher, between 55 and 60.
    /// </summary>
    private float minDistanceToShoot;

    private void Start() {
        minDistanceToShoot = Util.rand(55f, 60f);
        // Cube of scale, because mass grows with volume: a scale of 2 multiplies mass, spring and
        // damper by 8.
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;

        launcherRigidBody.mass = launcherRigidBody.mass * scale3D;

        //Joint properties
        launcherJoint.connectedBody = parentRigidBody;
        JointDrive d;
        d = new JointDrive();
        d.maximumForce = 1e+7f;
        d.positionSpring = 2000f * scale3D;
        d.positionDamper = 100f * scale3D;
        launcherJoint.angularXDrive = d;
        launcherJoint.angularYZDrive = d;

        createRockets();
    }

    protected override void process() {
        // State, search for animal to kill 
        if (state == 1) {
            // If an animal has been detected, attack it
            if (enemySearcherScript.getClosestEnemy() != null) {
                state = 2;
            }
        }

        // State, have animal to kill
        else if (state == 2) {
            // If enemy animal is no one, then stop attacking and search for enemy animals
            if (enemySearcherScript.getClosestEnemy() == null) {
                state = 1;
            }

            // Else, aim & shoot at animal
            else {
                // Aim at animal
                launcherAimDir.LookAt(getTargetPoint());
                // Negating w gives the conjugate, which for a unit quaternion is the inverse of
                // the aim's local rotation. That inverse becomes the joint's target rotation.
                launcherJoint.targetRotation = new Quaternion(launcherAimDir.localRotation.x, launcherAimDir.localRotation.y, launcherAimDir.localRotation.z, -launcherAimDir.localRotation.w);

                if (Time.timeSinceLevelLoad > nextTimeToShoot) {
                    distaceToTarget = Vector3.Distance(transform.position, getTargetPoint());
                    
                    // If target is close enough
                    if (distaceToTarget < minDistanceToShoot && Vector3.Angle(launcher.forward, launcherAimDir.forward) < 60f / distaceToTarget) {
                        nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(3f, 4f);

                        // Launch rockets
                        StartCoroutine(launchRocket(Util.rand(0f, 0.2f), rocket1));
                        StartCoroutine(launchRocket(Util.rand(0.3f, 0.5f), rocket2));
                        StartCoroutine(launchRocket(Util.rand(0.6f, 0.8f), rocket3));
                        StartCoroutine(launchRocket(Util.rand(0.9f, 1.1f), rocket4));

                        // Create new rockets after a delay
                        StartCoroutine(createRockets(2f));
                    }
                }
            }
        }
    }

    private IEnumerator createRockets(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        createRockets();
    }

    private IEnumerator launchRocket(float waitTime, Rocket2 rocket) {
        yield return new WaitForSeconds(waitTime);
        rocket.launch();
    }

    // Get target point
    private Vector3 getTargetPoint() {
        // Small animal, shoot at midpoint
        if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60f) {
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }

        // Big animal, shoot at damage point
        else {
            return enemySearcherScript.getClosestDamagePointPosition();
        }
    }

    // Create all 4 rockets
    private void createRockets() {
        rocket1 = createRocket(rocketPos1);
        rocket2 = createRocket(rocketPos2);
        rocket3 = createRocket(rocketPos3);
        rocket4 = createRocket(rocketPos4);
    }

    // Create a rocket at rocketPos & parent it to that rocketPos
    private Rocket2 createRocket(Transform rocketPos) {
        GameObject rocket = Instantiate(rocketPrefab, rocketPos.position, rocketPos.rotation);
        rocket.transform.parent = rocketPos;
        // A local scale of 1 gives the rocket the slot's world scale, which Rocket2 uses for its
        // speed.
        rocket.transform.localScale = new Vector3(1f, 1f, 1f);
        Rocket2 rocket2 = rocket.GetComponent<Rocket2>();
        // The launcher transform lets the rocket ignore contacts with the launcher, and setAnimal
        // has to come before launch.
        rocket2.setMissileLauncher(this.transform);
        rocket2.setAnimal(animalScript);
        rocket2.overrideDamage(damageMultiplier);

        return rocket2;
    }

    protected override void activateExtra() {
        // Copies the owner's detection range so the launcher looks for targets as far as the
        // animal does.
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        // Initialize to now, still need to wait to shoot
        nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0.5f, 1.5f);

        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
    }

    public override void deactivate(bool detach) {
        Destroy(launcherJoint);
        Destroy(this);
        Destroy(enemySearcherScript);

        // The mass is divided by 10 after deactivation, so 8 becomes 0.8.
        launcherRigidBody.mass = launcherRigidBody.mass / 10f;

        // When detaching, the launcher is reparented to the animal root and given a MiscWeapon and
        // a tiny sphere collider.
        if (detach) {
            Destroy(launcherJoint);
            launcher.parent = animalScript.transform;
            launcher.gameObject.AddComponent<MiscWeapon>();
            launcher.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
        }
    }

    protected override void deactivateExtra() {}

    public override float getPrice() {
        return 300f;
    }

    /// <summary>
    /// Registers the launcher body with the owner's rigidBodyControlScript.
    /// </summary>
    public override void earlyInit() {
        // Add rigidbodies to weight management
        animalScript.rigidBodyControlScript.addRigidBody(launcherRigidBody);
    }

    protected override void onDestroyImp() {
        // Replaces this weapon with a new AttachedWeaponInfo in the owner's
        // rigidBodyControlScript.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1f, 1f, Vector3.zero, new Quaternion(), 1));

        // Reset damage multiplier
        damageMultiplier = 1f;
    }
}
