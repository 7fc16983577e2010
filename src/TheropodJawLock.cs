using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of a pair of jaw triggers linked through otherJawLock. A bite starts only when both jaws are
/// touching DamageTakers that share a damageProcessorObject and neither jaw is already biting. The
/// bite welds the bitten rigidbody to the head. It lasts a random time from minBiteTime to
/// maxBiteTime, or until the target dies. Damage is dealt at most once per second, so
/// damagePerSecond is also the damage of each hit. The first hit lands on the first fixed step of
/// the bite. Mass balancing example: head 400, bitten 100. Since 400 &gt; 200, the bitten body is
/// raised to 200. On stop, the head is reset first, and 200 == 400 / 2, so the bitten body goes
/// back to 100. In the reverse case (head 100, bitten 1000), only the head is raised to 500, and
/// only the head is restored.
/// </summary>
public class TheropodJawLock : MonoBehaviour
{
    //Reference to blood splash, needed to stop blood if one or both objects are destroyed
    public BloodSplash blood;

    //Minimum amount of time the jaw stay locked on to another object
    public float minBiteTime;

    //Maximum amount of time the jaw stay locked on to another object
    public float maxBiteTime;

    //Amount of damage per second the bitted object will take when bite has initialized
    public float damagePerSecond;

    //Script of which animal it is attached to
    public GameObject animalScriptObject;
    /// <summary>
    /// Resolved in Start from animalScriptObject. It is used for team checks and as the damage
    /// source, so that object must carry an IAnimal component.
    /// </summary>
    private IAnimal animalScript;

    //Script of the TheropodJawLock object in the others jaw
    public TheropodJawLock otherJawLock;

    //Rigidbody of head for connecting purposes
    public Rigidbody headRigidBody;

    //List of all damage takers the jaw has currently touched
    private List<DamageTaker> bittenObjects = new List<DamageTaker>();

    //Time until next time the object can deal damage
    private float nextTimeToDealBiteDamage;

    //Amount of time the jaw can can stay locked onto another object
    private float biteUntilTime;

    //When the jaw can currently bite again
    private float timeTillCanBiteAgain;

    //Is the jaw currently locked on to a another object
    private bool isBitingBool;

    //Connected joint to the bitten object
    private ConfigurableJoint biteJoint;

    //Damage script of the bitten object
    private DamageTaker bittenDamageTaker;

    //Rigidbody of the bitten object
    private Rigidbody bittenRigidBody;

    //Bitten object's original mass value
    private float bittenRigidBodyInitMass;

    //Head's original mass value
    private float headRigidBodyInitMass;

    //Start is called before the first frame is shown
    private void Start()
    {
        //Get animal script from script object
        animalScript = animalScriptObject.GetComponent<IAnimal>();

        //Set original rigidbody mass values
        headRigidBodyInitMass = headRigidBody.mass;

        //Make sure it thinks it isn't biting
        isBitingBool = false;

        //Make sure no blood is flowing
        blood.stopBloodFlow();
    }

    //Called once per fixed frame-rate frame
    private void FixedUpdate()
    {
        //If it is currently biting a another object
        if (isBiting())
        {
            //If the bitten object is still alive and there is still bite time left
            if (bittenDamageTaker.isAnimalAlive() && biteUntilTime > Time.timeSinceLevelLoad)
            {
                //Deals damage over time
                if (Time.timeSinceLevelLoad > nextTimeToDealBiteDamage)
                {
                    //Reset the damage time
                    nextTimeToDealBiteDamage = Time.timeSinceLevelLoad + 1.0f;

                    //Deal the damage
                    bittenDamageTaker.dealDirectDamage(damagePerSecond, headRigidBody, animalScript);
                }
            }
            else //End biting
            {
                //Call stop biting method
                stopBiting();
            }
        }
        else if (biteJoint != null) //Extra null done just incase
        {
            //Call stop biting method
            stopBiting();
        }
    }

    //Called when the collider/other.gameObject enters the trigger
    private void OnTriggerEnter(Collider other)
    {
        //If it isn't already biting another object and other jaw isn't biting and enough time has passed since last bite ended
        if (!isBiting() && !otherJawLock.isBiting() && Time.timeSinceLevelLoad > timeTillCanBiteAgain)
        {
            //Attempt to get DamageTaker from other gameObject
            DamageTaker damageTaker = other.gameObject.GetComponent<DamageTaker>();

            //If DamageTaker was acquired and isn't on the same team as this animal
            if (damageTaker != null && damageTaker.getTeam() != animalScript.getTeam())
            {
                //Add DamageTaker to the current bitten objects
                bittenObjects.Add(damageTaker);

                //Loop through other jaws bitten object list
                foreach (DamageTaker obj in otherJawLock.getBittenObjects())
                {
                    //If the other bitten object is the same damage processor object
                    if (damageTaker.damageProcessorObject == obj.damageProcessorObject)
                    {
                        //Set which damage script is the bitten object's damage taker
                        bittenDamageTaker = damageTaker;

                        //Call start biting \ method/procedure with this collider
                        startBiting(other);

                        //End method
                        return;
                    }
                }
            }
        }
    }

    //Called when the collider/other.gameObject used to trigger exit
    private void OnTriggerExit(Collider other)
    {
        //If it isn't currently biting another object and other jaw isn't biting and enough time has passed since last bite ended
        if (!isBiting() && !otherJawLock.isBiting() && Time.timeSinceLevelLoad > timeTillCanBiteAgain)
        {
            //Attempt to get DamageTaker from other gameObject
            DamageTaker damageTaker = other.gameObject.GetComponent<DamageTaker>();

            //If DamageTaker was acquired and isn't on the same team as this animal
            if (damageTaker != null && damageTaker.getTeam() != animalScript.getTeam())
            {
                //Remove DamageTaker from the current bitten objects
                bittenObjects.Remove(damageTaker);
            }
        }
    }

    //Start biting method/procedure
    private void startBiting(Collider other)
    {
        //Is gore on
        if (GameSettings.isGoreOn())
        {
            //Start blood flow
            blood.startBloodFlow(bittenDamageTaker.getBloodType());
        }

        //Get the rigidbody from the damageTaker
        bittenRigidBody = getRigidBodyFromDamageTaker(other);

        //Add ConfigurableJoint to bitten object
        biteJoint = bittenRigidBody.gameObject.AddComponent<ConfigurableJoint>();

        //Freeze all motion
        biteJoint.xMotion = ConfigurableJointMotion.Locked;
        // With all six axes locked, the bitten body moves rigidly with the head until stopBiting
        // destroys the joint.
        biteJoint.yMotion = ConfigurableJointMotion.Locked;
        biteJoint.zMotion = ConfigurableJointMotion.Locked;
        biteJoint.angularXMotion = ConfigurableJointMotion.Locked;
        biteJoint.angularYMotion = ConfigurableJointMotion.Locked;
        biteJoint.angularZMotion = ConfigurableJointMotion.Locked;

        //Connect head rigidbody
        biteJoint.connectedBody = headRigidBody;

        //Get the owrginal mass values
        bittenRigidBodyInitMass = bittenRigidBody.mass;

        //If head mass is greater than bitten object mass
        if (headRigidBody.mass > bittenRigidBody.mass * 2)
        {
            //Set the bitten object mass to half of head mass, this helps with spinning physics issue
            bittenRigidBody.mass = headRigidBody.mass / 2;
        }
        else if (bittenRigidBody.mass > headRigidBody.mass * 2)
        {
            //Do the same for opposite, weird case, probably won't happen
            headRigidBody.mass = bittenRigidBody.mass / 2;
        }

        //Set biting to true
        setIsBiting();

        //Set biting end at time
        biteUntilTime = Time.timeSinceLevelLoad + UnityEngine.Random.Range(minBiteTime, maxBiteTime);
    }

    //Stop biting method/procedure
    public void stopBiting()
    {
        //Set time until can bite again
        timeTillCanBiteAgain = Time.timeSinceLevelLoad + 1;
        // The cooldown is set on both jaws, so neither can start a new bite for 1 second after
        // either one stops.
        otherJawLock.setTimeTillCanBiteAgain(Time.timeSinceLevelLoad + 1);

        //Clear bitten object lists
        clearBittenObjects();
        // Both contact lists are emptied. A new bite then needs fresh OnTriggerEnter calls from
        // both jaws; colliders still inside a trigger are not added again until they exit and
        // re-enter.
        otherJawLock.clearBittenObjects();

        //Set isBiting to false
        resetIsBiting();

        //Set head rigidbody initial mass back
        headRigidBody.mass = headRigidBodyInitMass;

        //Check if the bitten rigidbody was gotten and still has halved mass value (temp effect)
        if (bittenRigidBody != null && bittenRigidBody.mass == headRigidBody.mass / 2)
        {
            //Set bitten object mass back to normal
            bittenRigidBody.mass = bittenRigidBodyInitMass;
        }

        //Is gore on
        if (GameSettings.isGoreOn())
        {
            //Stop blood flow
            blood.stopBloodFlow();
        }

        //Destroy bitten object joint
        Destroy(biteJoint);
    }

    //Get rigidbody from a collider
    private Rigidbody getRigidBodyFromDamageTaker(Collider other)
    {
        //Try to store gameObjects rigidbody
        Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();

        //If rb wasn't acquired
        if (rb == null)
        {
            //Get the parent transform
            Transform parentTransform = other.transform.parent;

            //Get the parent's rigid body
            rb = parentTransform.GetComponent<Rigidbody>();

            //If rb is still not set
            if (rb == null)
            {
                //Get parents parent transform
                parentTransform = parentTransform.parent;

                //Get the parents parent's rigid body (additional fail safe)
                rb = parentTransform.GetComponent<Rigidbody>();

                //If rb is still not set
                if (rb == null)
                {
                    //Get parents parent parent transform
                    parentTransform = parentTransform.parent;

                    //Get the parents parent parent's rigid body (additional fail safe)
                    rb = parentTransform.GetComponent<Rigidbody>();

                    //If rb is still not set
                    if (rb == null)
                    {
                        //Get parents parent parent parent transform
                        parentTransform = parentTransform.parent;

                        //Get the parents parent parent parent's rigid body (additional fail safe)
                        rb = parentTransform.GetComponent<Rigidbody>();
                    }
                }
            }
        }

        //Return the rigidbody
        return rb;
    }

    //Called when the object is destroyed
    private void OnDestroy()
    {
        //Stop biting
        stopBiting();
    }

    //isBiting accessor
    public bool isBiting()
    {
        // Only the jaw that started the bite has this set. OnTriggerEnter checks both jaws, so a
        // bite by either jaw blocks the other.
        return isBitingBool;
    }

    //Set isBitingBool to true
    public void setIsBiting()
    {
        isBitingBool = true;
    }

    //Set isBitingBool to false
    public void resetIsBiting()
    {
        // stopBiting clears only its own jaw's flag. The other jaw's flag was never set by this
        // bite.
        isBitingBool = false;
    }

    //Clear the bittenObjects list
    public void clearBittenObjects()
    {
        bittenObjects.Clear();
    }

    //Set the time till you can bite again
    public void setTimeTillCanBiteAgain(float time)
    {
        timeTillCanBiteAgain = time;
    }

    //Accessor for bittenObjects
    public List<DamageTaker> getBittenObjects()
    {
        // This returns the live list, not a copy. The other jaw iterates it inside OnTriggerEnter,
        // so it must not change during that loop.
        return bittenObjects;
    }

    //Get the bitten animal's mass
    public float getBittenAnimalMass()
    {
        // bittenDamageTaker is null until the first bite, so this throws before then. After a bite
        // ends, it still refers to the last bitten object.
        return bittenDamageTaker.getAnimalScript().getAnimalMass();
    }
}
