/*
 * Drives a four-bone arm holding a melee weapon. Once an enemy is found, the arm waits in
 * ATTACK_READY until the enemy's closest damage point is in reach and the cooldown has passed,
 * then plays a 0.8 s strike built from joint drive changes and forces on the outer bones. Start
 * reparents the base bone, builds a runtime joint to the mounting body and prepares five drives
 * scaled by the cube of the x scale. Coroutines switch the weapon object on between 0.4 and 0.8 s
 * into each strike.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandWithAMeleeWeapon : IAttachedWeapon
{
    /// <summary>
    /// state tracks whether an enemy is being engaged; attackState is the sub-state used inside
    /// ATTACK.
    /// </summary>
    private const int NORMAL = 1, ATTACK = 2, ATTACK_READY = 3, ATTACK_STRIKE = 4;
    private int state = NORMAL, attackState = ATTACK_READY;
    public EnemySearcher enemySearcherScript;
    public Transform bone1;
    public Rigidbody bone2Rigidbody, bone3Rigidbody, bone4Rigidbody;
    public ConfigurableJoint bone3Joint, bone4Joint;

    public Transform fistPullRef, fistPullPos;
    public IWeaponOnHand weaponScript;
    /// <summary>
    /// The price is set per instance, so different held weapons can cost differently through this
    /// one script.
    /// </summary>
    public float price;
    /// <summary>
    /// Chooses the wind-up: a spear draws back along the line to the target, and any other weapon
    /// is raised straight up.
    /// </summary>
    public bool isSpear;
    public DamageTaker damageTaker1, damageTaker2;

    public GameObject damagePoint1, damagePoint2;
    public GameObject delRef1, delRef2, delRef3, delRef4;

    private float scale, nextTimeToHit, timeInState;
    private ConfigurableJoint bone2Joint;
    private JointDrive driveDead, driveNormal, driveStrike2, driveStrike3, driveStrike4;

    private Transform damagePoint;
    // Use this for initialization
    void Start()
    {
        // bone1 follows the mounting body as a child transform, while bone2 is tied to that body
        // by the joint built below.
        bone1.parent = parentRigidBody.transform;

       
        scale = transform.lossyScale.x *transform.lossyScale.x * transform.lossyScale.x;

        bone2Rigidbody.mass = bone2Rigidbody.mass * scale;
        bone3Rigidbody.mass = bone3Rigidbody.mass * scale;
        bone4Rigidbody.mass = bone4Rigidbody.mass * scale;

        // bone2's joint is added at runtime with linear motion locked, so bone2 only rotates about
        // its mount.
        bone2Joint = bone2Rigidbody.gameObject.AddComponent<ConfigurableJoint>();
        bone2Joint.xMotion = ConfigurableJointMotion.Locked;
        bone2Joint.yMotion = ConfigurableJointMotion.Locked;
        bone2Joint.zMotion = ConfigurableJointMotion.Locked;
        bone2Joint.angularXMotion = ConfigurableJointMotion.Limited;
        bone2Joint.angularYMotion = ConfigurableJointMotion.Limited;
        bone2Joint.angularZMotion = ConfigurableJointMotion.Limited;
        bone2Joint.breakForce = 1000000000f;
        bone2Joint.connectedBody = parentRigidBody;

        // SoftJointLimit is a struct, so each assignment copies it: the low X limit keeps -177
        // even after the limit is changed to 177 for high X, Y and Z.
        SoftJointLimit Sjl = new SoftJointLimit();
        Sjl.limit = -177f;
        Sjl.bounciness = 0f;
        Sjl.contactDistance = 0f;
        bone2Joint.lowAngularXLimit = Sjl;
        Sjl.limit = 177f;
        bone2Joint.highAngularXLimit = Sjl;
        bone2Joint.angularYLimit = Sjl;
        bone2Joint.angularZLimit = Sjl;

        driveDead = new JointDrive();
        driveDead.maximumForce = 1000000000f;
        driveDead.positionSpring = 4f;
        driveDead.positionDamper = 1f;

        driveNormal = new JointDrive();
        driveNormal.maximumForce = 1000000000f;
        driveNormal.positionSpring = 10000f * scale;
        driveNormal.positionDamper = 1000f * scale;

        // During a strike the drives weaken from base to tip (springs of 1000, 300 and 10 times
        // scale for bones 2, 3 and 4), so the outer bones whip while the base stays controlled.
        // For example, at lossyScale.x 2, scale is 8 and the normal spring is 80000.
        driveStrike2 = new JointDrive();
        driveStrike2.maximumForce = 1000000000f;
        driveStrike2.positionSpring = 1000f * scale;
        driveStrike2.positionDamper = 100f * scale;

        driveStrike3 = new JointDrive();
        driveStrike3.maximumForce = 1000000000f;
        driveStrike3.positionSpring = 300f * scale;
        driveStrike3.positionDamper = 30f * scale;

        driveStrike4 = new JointDrive();
        driveStrike4.maximumForce = 1000000000f;
        driveStrike4.positionSpring = 10f * scale;
        driveStrike4.positionDamper = 1f * scale;

        setArmsStrengthNormal();
    }
    protected override void process()
    {
        if (state == NORMAL)
        {
            setArmsStrengthNormal();
            // Enters ATTACK in the same frame an enemy appears, always starting from ATTACK_READY.
            if (enemySearcherScript.getClosestEnemy() != null)
            {
                attackState = ATTACK_READY;
                state = ATTACK;
            }
        }
        else if (state == ATTACK)
        {
            if (enemySearcherScript.getClosestEnemy() != null)
            {
                if (attackState == ATTACK_READY)
                {
                    setArmsStrengthNormal();
                    // Reach is 4 units times the x scale, measured from bone2.
                    if ((Vector3.Distance(enemySearcherScript.getClosestDamagePointPosition(), bone2Rigidbody.position) < 4 * transform.lossyScale.x) && ( Time.timeSinceLevelLoad > nextTimeToHit))
                    {
                        nextTimeToHit = Time.timeSinceLevelLoad + Util.rand(1.6f, 2.2f);
                        // The damage point is captured once, so the whole strike aims at the same
                        // transform even if the closest point changes.
                        damagePoint = enemySearcherScript.getClosestDamagePoint().transform;
                        // The weapon object is on from 0.4 s to 0.8 s after the strike starts,
                        // matching the forward swing. These timers run apart from state, so they
                        // complete even if the enemy is lost.
                        StartCoroutine(enableWeapon(0.4f));
                        StartCoroutine(disableWeapon(0.8f));
                        timeInState = 0;
                        attackState = ATTACK_STRIKE;
                    }
                }
                else if (attackState == ATTACK_STRIKE)
                {
                    timeInState += Time.deltaTime;
                    setArmsStrengthStrike();
                    if(timeInState < 0.4f)
                    {
                        if(isSpear)
                        {
                            bone3Rigidbody.AddForceAtPosition(Vector3.Normalize(damagePoint.position - bone3Rigidbody.position) * -800 * scale, bone3Rigidbody.position);
                            bone4Rigidbody.AddForceAtPosition(Vector3.Normalize(damagePoint.position - fistPullRef.position) * 300 * scale, fistPullPos.position);
                        }
                        else
                        {
                            bone4Rigidbody.AddForceAtPosition(new Vector3(0,500* scale,0), bone4Rigidbody.position);
                        } 
                    }
                    else if (timeInState < 0.7f)
                    {
                        // Between 0.4 and 0.7 s the fist is pulled hard toward the captured target
                        // at fistPullPos. From 0.7 to 0.8 s no force is added and the arm coasts
                        // on the weak strike drives.
                        bone4Rigidbody.AddForceAtPosition(Vector3.Normalize(damagePoint.position - fistPullRef.position) * 2000 * scale, fistPullPos.position);
                    }
                

                    if (timeInState > 0.8f)
                    {
                        // The next frame in ATTACK_READY restores the normal drives.
                        attackState = ATTACK_READY;
                    }
                }
            }
            else
            {
                // Losing the enemy mid-strike leaves attackState as it is, but re-entering from
                // NORMAL resets it to ATTACK_READY.
                state = NORMAL;
            }
        }
    }

    protected override void activateExtra()
    {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        weaponScript.setAnimal(animalScript);
        weaponScript.setRigidBody(bone4Rigidbody);
        // hitDamage is multiplied before initExtra runs, so the held weapon's setup sees the final
        // value.
        weaponScript.hitDamage = weaponScript.hitDamage * damageMultiplier;
        weaponScript.initExtra();

        damageTaker1.damageProcessorObject = animalScript.damageProcessorScript.gameObject;
        damageTaker2.damageProcessorObject = animalScript.damageProcessorScript.gameObject;

        damageTaker1.gameObject.SetActive(true);
        damageTaker2.gameObject.SetActive(true);

        animalScript.animalInfo.addDamagePoint(damagePoint1);
        animalScript.animalInfo.addDamagePoint(damagePoint2);

        Destroy(delRef1);
        Destroy(delRef2);
        Destroy(delRef3);
        Destroy(delRef4);
    }

    public override void deactivate(bool detach)
    {
        // Destroy is deferred to the end of the frame, so the drive and mass changes below still
        // run, leaving the arm limp and ten times lighter.
        Destroy(enemySearcherScript);
        Destroy(this);
        Destroy(weaponScript.gameObject);
        Destroy(damageTaker1.gameObject);
        Destroy(damageTaker2.gameObject);


        setArmsStrengthDead();
        bone2Rigidbody.mass = bone2Rigidbody.mass / 10f;
        bone3Rigidbody.mass = bone3Rigidbody.mass / 10f;
        bone4Rigidbody.mass = bone4Rigidbody.mass / 10f;
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return price;
    }

    void setArmsStrengthNormal()
    {
        bone2Joint.angularXDrive = driveNormal;
        bone2Joint.angularYZDrive = driveNormal;

        bone3Joint.angularXDrive = driveNormal;
        bone3Joint.angularYZDrive = driveNormal;
          

        bone4Joint.angularXDrive = driveNormal;
        bone4Joint.angularYZDrive = driveNormal;
    }

    void setArmsStrengthStrike()
    {
        bone2Joint.angularXDrive = driveStrike2;
        bone2Joint.angularYZDrive = driveStrike2;

        bone3Joint.angularXDrive = driveStrike3;
        bone3Joint.angularYZDrive = driveStrike3;

        bone4Joint.angularXDrive = driveStrike4;
        bone4Joint.angularYZDrive = driveStrike4;
    }


    void setArmsStrengthDead()
    {
        bone2Joint.angularXDrive = driveDead;
        bone2Joint.angularYZDrive = driveDead;

        bone3Joint.angularXDrive = driveDead;
        bone3Joint.angularYZDrive = driveDead;

        bone4Joint.angularXDrive = driveDead;
        bone4Joint.angularYZDrive = driveDead;
    }


    IEnumerator enableWeapon(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        weaponScript.gameObject.SetActive(true);
    }

    IEnumerator disableWeapon(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        weaponScript.gameObject.SetActive(false);
    }

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(bone2Rigidbody);
        animalScript.rigidBodyControlScript.addRigidBody(bone3Rigidbody);
        animalScript.rigidBodyControlScript.addRigidBody(bone4Rigidbody);
    }

    protected override void onDestroyImp()
    {
        animalScript.rigidBodyControlScript.replaceWeapon(this, new AttachedWeaponInfo((int)Weapon.WEAPON_TYPE.FillerWeapon_1));
        // damageMultiplier is also reset to 1 after the slot is handed back.
        damageMultiplier = 1;
    }
}
