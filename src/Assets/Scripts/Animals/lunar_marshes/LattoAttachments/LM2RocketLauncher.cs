/*
 * Aims a four-rocket launcher that hangs on a physics joint from an animal's body. When the
 * closest enemy is near enough and the launcher is aligned, it fires a staggered volley of Rocket2
 * objects and then reloads. Start scales mass and joint drive to the object's size and spawns the
 * first set of rockets. process aims every frame and schedules launches through coroutines, and
 * activateExtra sets up the searcher and delays the first volley. deactivate releases the joint
 * and, when detaching, leaves the launcher loose in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LM2RocketLauncher : IAttachedWeapon
{
    private int state = 1;
    /// <summary>
    /// Base gap in seconds between volleys. Each gap is chosen at random between this value and one
    /// more.
    /// </summary>
    private float attackSpeed = 5;

    public EnemySearcher enemySearcherScript;
    public GameObject rocketPrefab;
    public Transform launcher;
    public Rigidbody launcherRigidBody;
    public ConfigurableJoint launcherJoint;
    public Transform launcherAimDir;
    public Transform rocketPos1;
    public Transform rocketPos2;
    public Transform rocketPos3;
    public Transform rocketPos4;
    public GameObject delRef1;
    public GameObject delRef2;
    public GameObject delRef3;

    private float distaceToTarget;
    private float nextTimeToShoot;
    private Rocket2 rocket1;
    private Rocket2 rocket2;
    private Rocket2 rocket3;
    private Rocket2 rocket4;
    private float scale3D;
    /// <summary>
    /// Chosen once in Start, from 55 to 60. Targets at this distance or farther are never fired at.
    /// </summary>
    private float minDistanceToShoot;

    // Start is called before the first frame update
    void Start()
    {
        minDistanceToShoot = Util.rand(55f, 60f);
        // Cube of the x world scale, so mass and drive strength grow with volume. For example, a
        // scale of 2 gives 8.
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;

        launcherRigidBody.mass = launcherRigidBody.mass * scale3D;

        // parentRigidBody comes from the base class, and the launcher hangs from the animal's body
        // through this joint.
        launcherJoint.connectedBody = parentRigidBody;

        JointDrive newDrive = new JointDrive
        {
            maximumForce = 10000000,
            positionSpring = 2000 * scale3D,
            positionDamper = 100 * scale3D
        };

        launcherJoint.angularXDrive = newDrive;
        launcherJoint.angularYZDrive = newDrive;

        createRockets();
    }

    protected override void process()
    {
        if (state == 1)
        {
            if (enemySearcherScript.getClosestEnemy() != null)
            {
                state = 2;

                return;
            }
        }
        else if (state == 2)
        {
            if (enemySearcherScript.getClosestEnemy() == null)
            {
                state = 1;

                return;
            }

            launcherAimDir.LookAt(getTargetPoint());

            // Negating w gives the same rotation as the inverse of the aim's local rotation, and
            // the joint drives toward that rotation.
            launcherJoint.targetRotation = new Quaternion(launcherAimDir.localRotation.x, launcherAimDir.localRotation.y, launcherAimDir.localRotation.z, -launcherAimDir.localRotation.w);

            if (Time.timeSinceLevelLoad > nextTimeToShoot)
            {
                distaceToTarget = Vector3.Distance(transform.position, getTargetPoint());

                // The allowed aim error is 60 / distance degrees. That is 2 degrees at 30 m and 6
                // degrees at 10 m, so near targets allow looser aim.
                if (distaceToTarget < minDistanceToShoot && Vector3.Angle(launcher.forward, launcherAimDir.forward) < 60 / distaceToTarget)
                {
                    // With attackSpeed 5, the next volley comes 5 to 6 s later.
                    nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(attackSpeed, attackSpeed + 1);

                    // Each coroutine receives the rocket reference at the moment of this call, so
                    // the reload can replace the fields without changing which rockets fly.
                    // Launches are spread from 0 to 1.4 s.
                    StartCoroutine(launchRocket(Util.rand(0, 0.5f), rocket1));
                    StartCoroutine(launchRocket(Util.rand(0.6f, 0.8f), rocket2));
                    StartCoroutine(launchRocket(Util.rand(0.9f, 1.1f), rocket3));
                    StartCoroutine(launchRocket(Util.rand(1.2f, 1.4f), rocket4));

                    // The reload comes after 3 s. That is after the last launch (at most 1.4 s)
                    // and before the next volley (at least 5 s).
                    StartCoroutine(createRockets(3));
                }
            }
        }
    }

    IEnumerator createRockets(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        createRockets();
    }

    IEnumerator launchRocket(float waitTime, Rocket2 rocket)
    {
        yield return new WaitForSeconds(waitTime);

        rocket.launch();
    }

    private Vector3 getTargetPoint()
    {
        var enemyAnimal = enemySearcherScript.getClosestEnemy().getAnimalScript();

        // Enemies without an animal script, or with a mass under 60, are aimed at their mid point.
        // Heavier enemies are aimed at their closest damage point.
        if (enemyAnimal == null || enemyAnimal.getAnimalMass() < 60)
        {
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        else
            return enemySearcherScript.getClosestDamagePointPosition();
    }

    private void createRockets()
    {
        rocket1 = createRocket(rocketPos1);
        rocket2 = createRocket(rocketPos2);
        rocket3 = createRocket(rocketPos3);
        rocket4 = createRocket(rocketPos4);
    }

    /// <summary>
    /// The rocket is parented to its slot with its local scale reset, so it takes the slot's world
    /// scale and moves with the launcher until it is launched.
    /// </summary>
    private Rocket2 createRocket(Transform rocketPos)
    {
        GameObject rocketObject = Instantiate(rocketPrefab, rocketPos.position, rocketPos.rotation);

        rocketObject.transform.parent = rocketPos;
        rocketObject.transform.localScale = new Vector3(1, 1, 1);

        Rocket2 rocketScript = rocketObject.GetComponent<Rocket2>();

        rocketScript.setMissileLauncher(transform);
        rocketScript.setAnimal(animalScript);
        rocketScript.overrideDamage(damageMultiplier);

        return rocketScript;
    }

    protected override void activateExtra()
    {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        // The first volley comes 0.5 to 1.5 s after activation.
        nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0.5f, 1.5f);

        DestoryDef();
    }
    public void DestoryDef()
    {
        if (delRef1)
        {
            Destroy(delRef1);
        }
        if (delRef2)
        {
            Destroy(delRef2);
        }
        if (delRef3)
        {
            Destroy(delRef3);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the rest of this method still runs after
    /// Destroy(this). This override does not call base.deactivate.
    /// </summary>
    public override void deactivate(bool detach)
    {
        Destroy(launcherJoint);
        Destroy(this);
        Destroy(enemySearcherScript);
        launcherRigidBody.mass = launcherRigidBody.mass / 10;

        if (detach)
        {
            Destroy(launcherJoint);

            // The launcher is moved under the animal's root and given a MiscWeapon and a tiny
            // collider, so it stays in the scene as a loose part.
            launcher.parent = animalScript.transform;
            launcher.gameObject.AddComponent<MiscWeapon>();

            launcher.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
        }
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 400.0f;
    }

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(launcherRigidBody);
    }

    protected override void onDestroyImp()
    {
        // Replaces this weapon's entry in the rigid body control with a new AttachedWeaponInfo,
        // then resets the damage multiplier.
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo(4193, 1, 1, Vector3.zero, new Quaternion(), 1));
        damageMultiplier = 1;
    }
}
