/*
 * Controls a hulk's detachable head: while attached it is held to the left palm by a FixedJoint.
 * After throwHead it flies on its own, pulled by forces toward the nearest enemy. With no enemy it
 * shrinks and is pulled back toward its starting point, and pickUpHead puts it back on the palm.
 * Each physics tick ends in playAudio, which plays idle sounds and resets the bite clip. A static
 * timestamp spaces out sounds across all heads.
 */
using UnityEngine;

public class HulkHead : MonoBehaviour
{
    public Transform headInitPos;
    public EnemySearcher enemySearcher;
    public FixedJoint joint;
    public Rigidbody palmLRigidBody;
    public Rigidbody headRigidBody;
    public Transform headPullPos;
    public Transform headPullUpPos;
    public Transform headPullAttackPos;
    public AudioClip sound1;
    public AudioClip sound2;
    public AudioClip sound3;
    public Animator headAnimator;
    public Animator headSizeAnimator;
    public ClawHook jawBite;

    /// <summary>
    /// Remembers the size state last cross-faded, so the shrink clip is started once rather than
    /// every tick.
    /// </summary>
    string headSizeAnim = "small";

    bool headThrown = false;
    /// <summary>
    /// Attack steps while thrown: 1 means approach, 2 means hop, and 3 means lunge.
    /// </summary>
    int subState = 1;
    float timeInState = 0;

    /// <summary>
    /// Shared by all heads. Once any head plays a sound, every head waits 4 to 6 s more, and each
    /// head also keeps its own 6 to 12 s gap.
    /// </summary>
    static float nextTimeToSoundGlobal;
    float nextTimeToSound;

    void Start()
    {
        nextTimeToSound = Time.timeSinceLevelLoad + Util.rand(2f, 6f);
    }

    void FixedUpdate()
    {
        if (headThrown)
        {
            if (enemySearcher.getClosestEnemy() != null)
            {
                float distance = Util.getDistance2D(this.transform.position, enemySearcher.getClosestDamagePointPosition());

                // While the jaw is piercing, all pulling stops and the steps freeze. The bite clip
                // is held, and the head's next sound is pushed 1 to 3 s into the future.
                if (!jawBite.isPiercing())
                {
                    if (subState == 1)
                    {
                        // Each force is scaled by the head's mass, so it gives about the same
                        // acceleration at any mass: 10 here, 5 while hopping, 25 upward and 60 in
                        // the lunge.
                        headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - headPullPos.position) * headRigidBody.mass * 10, headPullPos.position);
                        // The distance is measured on the ground plane, so a target above or below
                        // still counts as within 3 units.
                        if (distance < 3f)
                        {
                            this.timeInState = 0;
                            subState = 2;
                        }
                    }
                    else if (subState == 2)
                    {
                        timeInState += Time.deltaTime;
                        headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - headPullPos.position) * headRigidBody.mass * 5, headPullPos.position);
                        // For the first 0.3 s an upward force at headPullUpPos lifts the head.
                        // After 0.6 s the lunge begins.
                        if (timeInState < 0.3f)
                        {
                            headRigidBody.AddForceAtPosition(new Vector3(0, headRigidBody.mass * 25, 0), headPullUpPos.position);
                        }
                        if (timeInState > 0.6f)
                        {
                            this.timeInState = 0;
                            subState = 3;
                        }
                    }
                    else if (subState == 3)
                    {
                        timeInState += Time.deltaTime;
                        if (timeInState < 0.5f)
                        {
                            // For 0.5 s a strong push toward the target is applied at
                            // headPullAttackPos. After 1.5 s the approach restarts.
                            headRigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - headPullPos.position) * headRigidBody.mass * 60, headPullAttackPos.position);
                        }
                        if (timeInState > 1.5f)
                        {
                            subState = 1;
                        }
                    }
                }
                else
                {
                    if (!headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadBite"))
                    {
                        headAnimator.Play("HeadBite");
                    }

                    nextTimeToSound = Time.timeSinceLevelLoad + Util.rand(1f, 3f);
                }

            }
            else
            {
                if (headSizeAnim != "small")
                {
                    headSizeAnim = "small";
                    headSizeAnimator.CrossFade("HeadEnsmall", 0.3f);
                }

                // Without an enemy, the thrown head is pulled back toward headInitPos, where
                // pickUpHead would place it.
                headRigidBody.AddForceAtPosition(Vector3.Normalize(headInitPos.position - headPullPos.position) * headRigidBody.mass * 10, headPullPos.position);
            }
        }

        playAudio();
    }

    public void throwHead()
    {
        headThrown = true;

        subState = 1;

        headSizeAnim = "large";
        headSizeAnimator.CrossFade("HeadEnlarge", 0.3f);

        // Destroying the palm joint is what frees the head to move under the forces in
        // FixedUpdate.
        Destroy(joint);
    }

    public void pickUpHead()
    {
        headThrown = false;

        // The head is snapped to the start pose before the new joint is made, so the joint holds
        // it in that pose relative to the palm.
        this.transform.position = headInitPos.position;
        this.transform.eulerAngles = headInitPos.eulerAngles;
        joint = headRigidBody.gameObject.AddComponent<FixedJoint>();
        joint.connectedBody = palmLRigidBody;

    }

    public void killHead()
    {
        Destroy(headAnimator);
        Destroy(headSizeAnimator);
        Destroy(jawBite.gameObject);
        // Unity destroys objects at the end of the frame, so the joint check below still runs
        // after Destroy(this).
        Destroy(this);
        if (joint != null)
        {
            Destroy(joint);
        }
    }

    public bool wasHeadThrown()
    {
        return headThrown;
    }

    void playAudio()
    {
        // Sounds play only while the jaw is not piercing. A bite clip still showing after release
        // is switched back to idle.
        if (!jawBite.isPiercing())
        {
            if (headAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeadBite"))
            {
                headAnimator.Play("HeadIdle");
            }
            
            if (Time.timeSinceLevelLoad > nextTimeToSound && Time.timeSinceLevelLoad > nextTimeToSoundGlobal)
            {
                nextTimeToSound = Time.timeSinceLevelLoad + Util.rand(6f, 12f);
                nextTimeToSoundGlobal = Time.timeSinceLevelLoad + Util.rand(4f, 6f);
                Util.playOneOfThreeSounds(sound1, sound2, sound3, transform.position, 0.5f, 0.7f);
                headAnimator.Play("HeadSound");
            }
        }
    }
}
