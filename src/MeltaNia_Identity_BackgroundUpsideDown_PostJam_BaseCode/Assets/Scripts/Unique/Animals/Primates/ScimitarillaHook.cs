/*
 * Drives a physics hook that flies at a target, latches onto an enemy body part and pulls that
 * part toward the owner's left hand. shootHook starts a flight only when the hook is neither
 * flying nor attached. FixedUpdate then steers the hook at a fixed speed and raycasts ahead, and a
 * close hit goes to processHit, which locks a ConfigurableJoint between the struck rigidbody and
 * the hook. While attached, FixedUpdate pulls the hand and lets go when the joint is gone, the
 * victim dies or a five-second coroutine fires. The SpringJoint's spring and damper mark the
 * phase: 0/0 in flight, 1500/400 while hooked, 200/50 while retracting or released.
 */
using System.Collections;
using UnityEngine;

public class ScimitarillaHook : MonoBehaviour
{
    public AudioClip hookSound;
    public AudioClip shootSound;
    public Rigidbody lowerSpineRigidBody;
    public Rigidbody leftHandRigidBody;
    public Transform hookPoint;
    public SpringJoint joint;
    public Scimitarilla scimitarilla;
    public Collider hookCollider;
    public LayerMask hitLayer;
    /// <summary>
    /// Filled by the forward raycast in FixedUpdate and read right after it.
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    /// At most one of shooting and hooked is true: processHit calls pullBack first, and shootHook
    /// refuses to start while either flag is set.
    /// </summary>
    private bool shooting = false;
    private bool hooked = false;

    private Rigidbody hookRigidBody;
    private Transform target;
    private ConfigurableJoint hookJoint;
    private Rigidbody hookedRigidBody;
    private DamageTaker hookedDamageTaker;

    // Start is called before the first frame update
    void Start()
    {
        hookRigidBody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (shooting)
        {
            // Retracts once the hook is farther from the owner than the target is, meaning it has
            // overshot. Example: target 6 units from the owner and hook at 6.2 gives a retract.
            if (scimitarilla == null || Vector3.Distance(scimitarilla.transform.position, this.transform.position) 
                > Vector3.Distance(scimitarilla.transform.position, target.position))
            {
                pullBack();
            } 
            else
            {
                // Velocity is overwritten every physics step, so the hook homes on a moving target
                // at 35 units per second instead of keeping its launch direction.
                hookRigidBody.velocity = Vector3.Normalize(target.position - this.transform.position) * 35;
                // The ray reaches 5 units, but only hits closer than 0.9 count as contact.
                if (Physics.Raycast(this.transform.position, hookRigidBody.velocity, out hit, 5, (int) hitLayer) && hit.distance < 0.9f)
                {
                    // pullBack runs before processHit so that, on a valid hit, processHit's
                    // 1500/400 spring values replace pullBack's 200/50.
                    pullBack();
                    processHit(hit.collider, hit.point);
                }
            }
        }

        if (hooked)
        {
            // The hand is pulled only while the victim is over 1 unit from hookPoint and the
            // relative speed is under 20. Force grows with distance: at 2 units it is 2 * 400 =
            // 800 toward the victim.
            float distance = Vector3.Distance(hookedRigidBody.transform.position, hookPoint.position);
            Vector3 velocity = hookedRigidBody.velocity - lowerSpineRigidBody.velocity;
            if (distance > 1 && velocity.magnitude < 20)
            {
                Vector3 force = Vector3.Normalize(hookedRigidBody.transform.position - hookPoint.position) * distance * 400;
                leftHandRigidBody.AddForceAtPosition(force, hookPoint.position);
            }
            // StopAllCoroutines cancels the pending five-second release so it cannot later cut
            // short a new hook.
            if (hookJoint == null || !hookedDamageTaker.getAnimalScript().isAlive())
            {
                StopAllCoroutines();
                releaseHook();
            }
        }
    }

    public bool isHooked()
    {
        return hooked;
    }

    public bool isShooting()
    {
        return shooting;
    }

    public void shootHook(Transform shootTarget)
    {
        if (!shooting && !hooked)
        {
            AudioManager.addAudioJob(new AudioJob(shootSound, this.transform.position, 0.4f, 0.8f));
            shooting = true;
            target = shootTarget;
            // A slack spring and no gravity let the hook fly straight instead of being tugged back
            // toward the owner.
            joint.spring = 0;
            joint.damper = 0;
            hookRigidBody.useGravity = false;
        }
    }

    private void processHit(Collider other, Vector3 hitPoint)
    {
        hookedDamageTaker = other.GetComponent<DamageTaker>();

        // Only DamageTakers on a different team than the owner are hooked. Anything else leaves
        // the hook retracting from the pullBack call.
        if (hookedDamageTaker != null && hookedDamageTaker.getTeam() != scimitarilla.getTeam())
        {
            AudioManager.addAudioJob(new AudioJob(hookSound, hitPoint, 0.5f, 0.8f));
            hookedRigidBody = getRigidBodyFromDamageTaker(other);

            hooked = true;
            // The hook collider is turned off while attached and turned back on in releaseHook.
            hookCollider.enabled = false;
            joint.spring = 1500;
            joint.damper = 400;

            // The hook is snapped to the contact point before the joint is made, so the joint
            // binds at the surface that was hit.
            hookRigidBody.transform.position = hitPoint;
            // The joint sits on the victim with connectedBody set to the hook, and all six axes
            // are locked, so the two move as one until releaseHook destroys it.
            hookJoint = hookedRigidBody.gameObject.AddComponent<ConfigurableJoint>();


            hookJoint.xMotion = ConfigurableJointMotion.Locked;
            hookJoint.yMotion = ConfigurableJointMotion.Locked;
            hookJoint.zMotion = ConfigurableJointMotion.Locked;
            hookJoint.angularXMotion = ConfigurableJointMotion.Locked;
            hookJoint.angularYMotion = ConfigurableJointMotion.Locked;
            hookJoint.angularZMotion = ConfigurableJointMotion.Locked;
            hookJoint.enablePreprocessing = false;
            hookJoint.projectionMode = JointProjectionMode.PositionAndRotation;
            hookJoint.connectedBody = hookRigidBody;
            StartCoroutine(releaseHook(5));
        }
    }

    /// <summary>
    /// Retracts and releases in one call, leaving both flags false.
    /// </summary>
    public void reset()
    {
        pullBack();
        releaseHook();
    }

    IEnumerator releaseHook(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        releaseHook();
    }

    /// <summary>
    /// Ends flight only. Any attachment is left to releaseHook.
    /// </summary>
    private void pullBack()
    {
        shooting = false;
        joint.spring = 200;
        joint.damper = 50;
        hookRigidBody.useGravity = true;
    }

    private void releaseHook()
    {
        hooked = false;
        hookCollider.enabled = true;
        joint.spring = 200;
        joint.damper = 50;
        if (hookJoint != null)
        {
            Destroy(hookJoint);
        }
    }

    /// <summary>
    /// Looks for a Rigidbody on the collider, then on up to four parent levels, and returns the
    /// first one found.
    /// </summary>
    private Rigidbody getRigidBodyFromDamageTaker(Collider other)
    {
        Rigidbody rigidBody = other.GetComponent<Rigidbody>();
        Transform temp;
        if (rigidBody == null)
        {
            temp = other.transform.parent;
            rigidBody = temp.GetComponent<Rigidbody>();
            if (rigidBody == null)
            {
                temp = temp.parent;
                rigidBody = temp.GetComponent<Rigidbody>();
                if (rigidBody == null)
                {
                    temp = temp.parent;
                    rigidBody = temp.GetComponent<Rigidbody>();
                    if (rigidBody == null)
                    {
                        temp = temp.parent;
                        rigidBody = temp.GetComponent<Rigidbody>();
                    }          
                }
            }
        }
        return rigidBody;
    }
}
