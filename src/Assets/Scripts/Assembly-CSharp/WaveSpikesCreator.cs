/*
 * Spawns a wave of spikes toward an enemy after a punch lands. activate stores the target and arms
 * the trigger for 2 seconds. The first trigger contact on layer 11 in that window disarms it,
 * plays two sounds and starts thirty createSpike coroutines. The spikes form ten rows of three,
 * laid out along a yaw-only direction from the midpoint between the palms toward the enemy. Each
 * row sits farther out and starts slightly later, so the wave travels outward. Positions, spacing
 * and spike size all scale with the props scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaveSpikesCreator : MonoBehaviour
{
    public AudioClip punchDownSound;
    public AudioClip spikesSound;

    public IAnimal animalScript;
    public Transform animal;
    public AnimalPropsOverride props;
    public GameObject waveSpikePrefab;

    /// <summary>
    /// Placed under the animal in Start, then reused on each burst only to supply the forward and
    /// right vectors.
    /// </summary>
    public Transform dir;

    public Transform palmL;
    public Transform palmR;

    private Transform enemy;

    private Vector3 origin;

    /// <summary>
    /// True only between activate and either the first matching trigger contact or the 2-second
    /// timeout.
    /// </summary>
    private bool active; 

    void Start()
    {
        dir.parent = animal;
    }

    public void activate(Transform enemy)
    {
        this.enemy = enemy;

        active = true;

        // Each call starts its own timeout, so an earlier call can still clear active at its own
        // 2-second mark after a later activate.
        StartCoroutine(deactivate(2f));
    }

    void OnTriggerEnter(Collider other)
    {
        if(active && other.gameObject.layer == 11)
        {
            // Cleared before spawning, so only one burst fires per activation even if more
            // colliders enter.
            active = false;

            Util.playSound(punchDownSound, transform.position, 1f, 0.8f, "WaveSpikesCreatorPunchDownSound", 0.1f);
            Util.playSound(spikesSound, transform.position, 1f, 0.8f, "WaveSpikesCreatorSpikesSound", 0.3f);

            // The origin is the midpoint between the palms at contact time; for example, palms at
            // (0,0,0) and (2,0,0) give (1,0,0).
            origin = (palmL.position + palmR.position)/2f;

            // Points dir at the enemy and then keeps only its yaw, so forward and right stay
            // horizontal even when the enemy is higher or lower than the origin.
            dir.forward = enemy.position - origin;
            dir.eulerAngles = new Vector3(0f, dir.eulerAngles.y, 0f);

            // Each row has three spikes, offset right by 0.5 to 1.5, near the center by -0.5 to
            // 0.5, and to the left with bounds -0.5 and -1.5, all times the scale. Row k of ten
            // sits about 1.5k+1 to 1.5k+2 forward and waits 0.05k to 0.05k+0.05 seconds. At scale
            // 2, for example, the fourth row lands 11 to 13 units ahead after 0.15 to 0.2 seconds.
            StartCoroutine(createSpike(Util.rand(0f, 0.05f), 
                    origin + dir.forward * props.getScale() * Util.rand(1f, 2f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            // This middle spike uses 0 for both delay bounds, while its row neighbours use 0 to
            // 0.05.
            StartCoroutine(createSpike(Util.rand(0f, 0f), 
                    origin + dir.forward * props.getScale() * Util.rand(1f, 2f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0f, 0.05f), 
                    origin + dir.forward * props.getScale() * Util.rand(1f, 2f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.05f, 0.1f), 
                    origin + dir.forward * props.getScale() * Util.rand(2.5f, 3.5f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.05f, 0.1f), 
                    origin + dir.forward * props.getScale() * Util.rand(2.5f, 3.5f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.05f, 0.1f), 
                    origin + dir.forward * props.getScale() * Util.rand(2.5f, 3.5f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.1f, 0.15f), 
                    origin + dir.forward * props.getScale() * Util.rand(4f, 5f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.1f, 0.15f), 
                    origin + dir.forward * props.getScale() * Util.rand(4f, 5f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.1f, 0.15f), 
                    origin + dir.forward * props.getScale() * Util.rand(4f, 5f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.15f, 0.2f), 
                    origin + dir.forward * props.getScale() * Util.rand(5.5f, 6.5f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.15f, 0.2f), 
                    origin + dir.forward * props.getScale() * Util.rand(5.5f, 6.5f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.15f, 0.2f), 
                    origin + dir.forward * props.getScale() * Util.rand(5.5f, 6.5f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.2f, 0.25f), 
                    origin + dir.forward * props.getScale() * Util.rand(7f, 8f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.2f, 0.25f), 
                    origin + dir.forward * props.getScale() * Util.rand(7f, 8f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.2f, 0.25f), 
                    origin + dir.forward * props.getScale() * Util.rand(7f, 8f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.25f, 0.3f), 
                    origin + dir.forward * props.getScale() * Util.rand(8.5f, 9.5f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.25f, 0.3f), 
                    origin + dir.forward * props.getScale() * Util.rand(8.5f, 9.5f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.25f, 0.3f), 
                    origin + dir.forward * props.getScale() * Util.rand(8.5f, 9.5f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.3f, 0.35f), 
                    origin + dir.forward * props.getScale() * Util.rand(10f, 11f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.3f, 0.35f), 
                    origin + dir.forward * props.getScale() * Util.rand(10f, 11f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.3f, 0.35f), 
                    origin + dir.forward * props.getScale() * Util.rand(10f, 11f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.35f, 0.4f), 
                    origin + dir.forward * props.getScale() * Util.rand(11.5f, 12.5f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.35f, 0.4f), 
                    origin + dir.forward * props.getScale() * Util.rand(11.5f, 12.5f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.35f, 0.4f), 
                    origin + dir.forward * props.getScale() * Util.rand(11.5f, 12.5f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            StartCoroutine(createSpike(Util.rand(0.4f, 0.45f), 
                    origin + dir.forward * props.getScale() * Util.rand(13f, 14f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.4f, 0.45f), 
                    origin + dir.forward * props.getScale() * Util.rand(13f, 14f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.4f, 0.45f), 
                    origin + dir.forward * props.getScale() * Util.rand(13f, 14f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));

            // The last row spans 14.5 to 16 forward, a 1.5-unit band instead of the 1-unit band
            // used by the other rows.
            StartCoroutine(createSpike(Util.rand(0.45f, 0.5f), 
                    origin + dir.forward * props.getScale() * Util.rand(14.5f, 16f) + dir.right * props.getScale() * Util.rand(0.5f, 1.5f)));
            StartCoroutine(createSpike(Util.rand(0.45f, 0.5f), 
                    origin + dir.forward * props.getScale() * Util.rand(14.5f, 16f) + dir.right * props.getScale() * Util.rand(-0.5f, 0.5f)));
            StartCoroutine(createSpike(Util.rand(0.45f, 0.5f), 
                    origin + dir.forward * props.getScale() * Util.rand(14.5f, 16f) + dir.right * props.getScale() * Util.rand(-0.5f, -1.5f)));
        }
    }

    private IEnumerator createSpike(float waitTime, Vector3 position)
    {
        // WaitForSeconds uses scaled time, so the row timing stretches or pauses with
        // Time.timeScale.
        yield return new WaitForSeconds(waitTime);

        GameObject waveSpike = Instantiate(waveSpikePrefab, position, Quaternion.identity);
        // Adds a random 0.8 to 1.2 size on top of the scale; at scale 2, for example, a spike ends
        // between 1.6 and 2.4 times the prefab's scale.
        waveSpike.transform.localScale = waveSpike.transform.localScale * props.getScale() * Util.rand(0.8f, 1.2f);

        // Assigning parent after scaling keeps the world position, rotation and scale just set,
        // and the spike then moves with the animal.
        waveSpike.transform.parent = animal;
        // Passes the damage multiplier as a float at spawn time, so a later change does not reach
        // spikes already created.
        waveSpike.GetComponent<WaveSpike>().init(animalScript, animal, props.getDamageMultiplier());
    }

    private IEnumerator deactivate(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        active = false;
    }
}
