/*
 * A jaw trigger grabs a body part of another team and holds it with a locked joint for a random
 * time, dealing damage once a second. OnTriggerEnter checks the hit, finds the part's Rigidbody,
 * joins it to the head and changes the head's mass. FixedUpdate deals damage and calls stopBiting
 * when the target dies or the time is up. stopBiting undoes the grab: it restores head mass,
 * destroys the joint, stops blood and blocks new bites for one second. A non-null
 * bittenDamageTaker marks an active bite.
 */
using UnityEngine;

public class JawLock : MonoBehaviour
{
    public BloodSplash blood;
    public float minBiteTime;
    public float maxBiteTime;
    public float damagePerSecond;
    public float newHeadMass;
    public GameObject animalScriptObject;
    private IAnimal animalScript;

    public Rigidbody headRigidBody;
    private DamageTaker bittenDamageTaker;
    private Collider bittenCollider;
    private Rigidbody bittenRigidBody;
    private ConfigurableJoint biteJoint;

    /// <summary>
    /// All three times are compared with Time.timeSinceLevelLoad.
    /// </summary>
    private float nextTimeToDealBiteDamage = 0;
    private float biteUntilTime = 0;
    private float timeTillCanBiteAgain = 0;
    private float headInitMass;

    private void Start()
    {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
        bittenDamageTaker = null;
        bittenRigidBody = null;
        bittenCollider = null;

        // Captured once so stopBiting can put back the mass that newHeadMass replaces.
        headInitMass = headRigidBody.mass;
        blood.stopBloodFlow();
    }

    private void FixedUpdate()
    {
        if(bittenDamageTaker != null)
        {
            if (bittenDamageTaker.isAnimalAlive() && biteUntilTime > Time.timeSinceLevelLoad)
            {
                // The first hit of a bite lands in its first step, because the cooldown keeps the
                // last damage time more than a second back. A 2.5 second bite starting at 10 hits
                // at about 10, 11 and 12.
                if (Time.timeSinceLevelLoad > nextTimeToDealBiteDamage)//Not every frame
                {
                    nextTimeToDealBiteDamage = Time.timeSinceLevelLoad + 1;
                    bittenDamageTaker.dealDirectDamage(damagePerSecond, headRigidBody, animalScript);
                }
            }
            else //if needs to finish biting
            {
                stopBiting();
            }
        }
        else if(biteJoint != null)
        {
            stopBiting();
        }
    }

    public bool isBitingSomething()
    {
        return bittenDamageTaker != null;
    }

    public Collider getBittenPartCollider()
    {
        return bittenCollider;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (bittenDamageTaker == null && Time.timeSinceLevelLoad > timeTillCanBiteAgain)
        {
            bittenDamageTaker = other.gameObject.GetComponent<DamageTaker>();
            //check if damageTaker exists and it does not belong to the same team
            if (bittenDamageTaker != null
                && bittenDamageTaker.getTeam() != animalScript.getTeam()
                && headRigidBody.GetComponents<ConfigurableJoint>().Length < 2)
            {
                bittenCollider = other;
                bittenRigidBody = other.gameObject.GetComponent<Rigidbody>();
                //Start blood flow from a corpse (if gore is on)
                if (GameSettings.isGoreOn())
                {
                    blood.startBloodFlow(bittenDamageTaker.getBloodType());
                }

                //Check where is the rigidBody
                if (bittenRigidBody == null)
                {
                    Transform tp = other.transform.parent;
                    bittenRigidBody = tp.GetComponent<Rigidbody>();
                    if (bittenRigidBody == null)
                    {
                        tp = tp.parent;
                        bittenRigidBody = tp.GetComponent<Rigidbody>();
                        if (bittenRigidBody == null)
                        {
                            tp = tp.parent;
                            bittenRigidBody = tp.GetComponent<Rigidbody>();
                            if (bittenRigidBody == null)
                            {
                                tp = tp.parent;
                                bittenRigidBody = tp.GetComponent<Rigidbody>();
                            }
                        }
                    }
                }

                // All six motions are locked and the joint connects to the head, so the bitten
                // part and the head move as one body.
                biteJoint = bittenRigidBody.gameObject.AddComponent<ConfigurableJoint>();
                biteJoint.xMotion = ConfigurableJointMotion.Locked;
                biteJoint.yMotion = ConfigurableJointMotion.Locked;
                biteJoint.zMotion = ConfigurableJointMotion.Locked;
                biteJoint.angularXMotion = ConfigurableJointMotion.Locked;
                biteJoint.angularYMotion = ConfigurableJointMotion.Locked;
                biteJoint.angularZMotion = ConfigurableJointMotion.Locked;
                SoftJointLimitSpring limitSpring = new SoftJointLimitSpring();
                limitSpring.spring = 300000;
                limitSpring.damper = 1000;
                biteJoint.linearLimitSpring = limitSpring;
                biteJoint.angularXLimitSpring = limitSpring;
                biteJoint.angularYZLimitSpring = limitSpring;

                biteJoint.connectedBody = headRigidBody;
                headRigidBody.mass = newHeadMass;
                // Random.Range with floats can return either bound.
                biteUntilTime = Time.timeSinceLevelLoad + Random.Range(minBiteTime, maxBiteTime);
            }
            else
            {
                // Clearing the field keeps a rejected collider from counting as a bite.
                bittenDamageTaker = null;
            }
        }
    }

    /// <summary>
    /// Undoes any grab so the joint and the changed head mass do not outlive the jaw.
    /// </summary>
    private void OnDestroy()
    {
        stopBiting();
    }

    private void stopBiting()
    {
        // One second of cooldown, checked in OnTriggerEnter.
        timeTillCanBiteAgain = Time.timeSinceLevelLoad + 1;
        if (GameSettings.isGoreOn())
        {
            blood.stopBloodFlow();
        }
        bittenDamageTaker = null;
        bittenRigidBody = null;
        bittenCollider = null;
        headRigidBody.mass = headInitMass;

        // Destroy is deferred to the end of the frame; the field reads as null only after that.
        Destroy(biteJoint);
    }
}
