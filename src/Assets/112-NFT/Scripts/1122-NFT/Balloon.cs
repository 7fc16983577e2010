/*
 * Runs a released balloon bomb. init links it to its owner and joint; Start then registers its
 * midpoint as a damage point and schedules release at 1.5 s and a forced detonation at 12 s. Each
 * physics step pulls the midpoint down and steers it toward the nearest enemy damage point.
 * Touching any collider after 3 s also detonates it.
 */
using System.Collections;
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public AudioClip gas;
    public AudioClip joltSound;
    public GameObject explosion;
    public MineExplosion explosionScript;
    public EnemySearcher enemySearcher;
    public TimedDestroyer midPointDestroyerScript;
    public Rigidbody rigidBody;
    public ConfigurableJoint joint;
    public Transform midPos;
    public Transform initForceDir;

    /// <summary>
    /// This starts huge so no trigger can detonate the balloon before Start sets the real 3 s
    /// delay.
    /// </summary>
    private float timeTillCanDetonate = 1000000;
    private Transform nftTransform;
    private NFTInfo nftInfo;

    private void Start()
    {
        AudioManager.addAudioJob(new AudioJob(gas, transform.position, 0.5f, 0.7f));
        timeTillCanDetonate = Time.timeSinceLevelLoad + 3.0f;
        // Uses the nftInfo set by init, so init must run before Start; calling init right after
        // Instantiate in the same frame ensures that.
        nftInfo.addDamagePoint(midPos.gameObject);
        StartCoroutine(scheduleDetach(1.5f));
        StartCoroutine(scheduleDetonation(12.0f));
    }

    private void FixedUpdate()
    {
        rigidBody.AddForceAtPosition(new Vector3(0, -50.0f, 0), midPos.position);
        if (enemySearcher.getClosestEnemy() != null)
        {
            // The steering force is 50 toward the target, added to the constant downward pull of
            // 50.
            rigidBody.AddForceAtPosition(Vector3.Normalize(enemySearcher.getClosestDamagePointPosition() - midPos.position) * 50.0f, midPos.position);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (Time.timeSinceLevelLoad > timeTillCanDetonate)
        {
            detonate();
        }
    }

    public void init(IAnimal animal, float multiplier, Rigidbody torsoTop, GameObject animalScriptObject, NFTInfo nftInfo_)
    {
        explosionScript.ownerAnimal = animal;
        explosionScript.maxDamage *= multiplier;
        joint.connectedBody = torsoTop;
        enemySearcher.animalScriptObject = animalScriptObject;
        nftInfo = nftInfo_;
        nftTransform = animalScriptObject.transform;
    }

    private IEnumerator scheduleDetach(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AudioManager.addAudioJob(new AudioJob(joltSound, transform.position, 1.0f, 0.7f));
        // The joint is removed after the velocity is set, freeing the balloon from the torso body
        // it was attached to.
        rigidBody.velocity = initForceDir.forward * 10.0f;
        Destroy(joint);
    }
    
    private IEnumerator scheduleDetonation(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        detonate();
    }

    private void detonate()
    {
        nftInfo.removeDamagePoint(midPos.gameObject);
        // The explosion and the midpoint are moved under the owner first, because destroying this
        // object would otherwise destroy them as its children.
        explosion.transform.parent = nftTransform;
        explosion.SetActive(true);
        midPos.parent = nftTransform;
        midPointDestroyerScript.enabled = true;
        Destroy(gameObject);
    }
}
