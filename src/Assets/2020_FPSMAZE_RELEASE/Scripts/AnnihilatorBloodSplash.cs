/*
 * Spawns ground blood splats below its position once enabled. OnEnable casts a ray straight down,
 * starts nine delayed createBlood coroutines around the hit point and schedules its own
 * destruction. Each createBlood picks a prefab by bloodType, sizes and parents the splat, and
 * schedules removeBlood for it. AnnihilatorScript sets bloodType and scale after instantiating
 * this object.
 */
using UnityEngine;

public class AnnihilatorBloodSplash : MonoBehaviour
{
    public BloodType bloodType;
    public float scale = 1f;
    public LayerMask groundLayers;
    public GameObject redBloodPrefab;
    public GameObject insectBloodPrefab;

    RaycastHit hit;
    private void OnEnable()
    {
        // The offsets below use this copy of scale, taken when the object is enabled, while
        // createBlood reads the field after its wait; a scale assigned after enabling changes
        // splat size but not spread.
        float scale = this.scale;
        // Only ground within 50 units below counts. With no hit, no splats are made, but the
        // object still destroys itself after 11 s.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 50, groundLayers))
        {
            // The delay is sqrt(2 × distance / 4.9) plus up to 0.2 s, so a 4.9-unit drop waits
            // about 1.41–1.61 s. The nine splats sit at the hit point and 0.3–1 × scale away along
            // ±x, ±z and the four diagonals, all lifted 0.1 units.
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(0f, 0.1f, 0f)));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(scale * Random.Range(0.3f, 1f), 0.1f, 0f)));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(-scale * Random.Range(0.3f, 1f), 0.1f, 0f)));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(0f, 0.1f, scale * Random.Range(0.3f, 1f))));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(scale * Random.Range(0.3f, 1f), 0.1f, scale * Random.Range(0.3f, 1f))));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(-scale * Random.Range(0.3f, 1f), 0.1f, scale * Random.Range(0.3f, 1f))));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(0f, 0.1f, -scale * Random.Range(0.3f, 1f))));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(scale * Random.Range(0.3f, 1f), 0.1f, -scale * Random.Range(0.3f, 1f))));
            StartCoroutine(createBlood(Mathf.Sqrt(2 * hit.distance / 4.9f) + Random.Range(0f, 0.2f), hit.point + new Vector3(-scale * Random.Range(0.3f, 1f), 0.1f, -scale * Random.Range(0.3f, 1f))));
        }
        StartCoroutine(selfDestroy(11));
    }

    System.Collections.IEnumerator createBlood(float waitTime, Vector3 position)
    {
        yield return new WaitForSeconds(waitTime);
        // NONE produces no splat; RED_BLOOD and INSECT_BLOOD pick their matching prefab.
        if (bloodType != BloodType.NONE)
        {
            GameObject bloodPrefab = null;
            if (bloodType == BloodType.RED_BLOOD)
            {
                bloodPrefab = Instantiate(redBloodPrefab, position, Quaternion.Euler(90f, 0f, Random.Range(0, 180)));
            }
            else if (bloodType == BloodType.INSECT_BLOOD)
            {
                bloodPrefab = Instantiate(insectBloodPrefab, position, Quaternion.Euler(90f, 0f, Random.Range(0, 180)));
            }
            // Splat size is scale times 2.5–4. Because the splat is parented here, the 11 s
            // self-destroy also removes any splat whose own 7–10 s timer has not yet fired.
            bloodPrefab.transform.localScale = new Vector3(scale, scale, scale) * Random.Range(2.5f, 4f);
            bloodPrefab.transform.parent = transform;
            StartCoroutine(removeBlood(7f + Random.Range(0f, 3f), bloodPrefab));
        }
    }

    System.Collections.IEnumerator removeBlood(float waitTime, GameObject blood)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(blood);
    }

    System.Collections.IEnumerator selfDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
