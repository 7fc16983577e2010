/*
 * Emits a blood particle stream and, while it flows, drops blood decals on the ground below.
 * Update raycasts downward and, for each hit, waits roughly the fall time before spawning a decal
 * of the current blood type. Each decal is parented to animal and removed after 7 seconds.
 * startBloodFlow picks the prefab and particle material. stopBloodFlow ends both emission and
 * ground checks, and destroyBlood also removes the whole object 12 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodSplash : MonoBehaviour
{
    public ParticleSystem blood;
    public Transform animal;
    public LayerMask layers;
    public GameObject bloodPrefab;
    public GameObject insectBloodPrefab;
    public Material redBloodMat;
    public Material insectBloodMat;
    public bool noBloodSplashOnGround;

    private GameObject usedBloodPrefab;
    private RaycastHit hit;
    private bool isBloodFlowing;
    private float timeTillNextRaycast;

    // Start is called before the first frame update
    void Start()
    {
        stopBloodFlow();
    }

    // Update is called once per frame
    void Update()
    {
        if (isBloodFlowing && !noBloodSplashOnGround)
        {
            if (Time.timeSinceLevelLoad > timeTillNextRaycast)
            {
                // Throttles the raycast to ten checks per second, so a long flow spawns at most
                // about ten decals a second.
                timeTillNextRaycast = Time.timeSinceLevelLoad + 0.1f;

                if(Physics.Raycast(transform.position, -Vector3.up, out hit, 50f, layers))
                {
                    // The delay is sqrt(2d/4.9), the fall time over distance d under an
                    // acceleration of 4.9; a 9.8 unit drop waits 2 seconds. The decal is placed
                    // 0.1 above the hit surface.
                    StartCoroutine(createBlood(Mathf.Sqrt((2f * hit.distance) / 4.9f), hit.point + new Vector3(0f, 0.1f, 0f)));
                }
            }
        }
    }

    public void destroyBlood()
    {
        stopBloodFlow();
        StartCoroutine(destroyBlood(12f));
    }

    public void startBloodFlow(BloodType bloodType, float duration)
    {
        startBloodFlow(bloodType);
        StartCoroutine(stopBloodFlowSchedule(duration));
    }

    public void startBloodFlow(BloodType bloodType)
    {
        // BloodType.NONE leaves emission, the flow flag and the chosen prefab untouched.
        if(bloodType != BloodType.NONE)
        {
            blood.Play();
            isBloodFlowing = true;

            if(bloodType == BloodType.RED_BLOOD)
            {
                usedBloodPrefab = bloodPrefab;
                blood.GetComponent<Renderer>().material = redBloodMat;
            }
            else if(bloodType == BloodType.INSECT_BLOOD)
            {
                usedBloodPrefab = insectBloodPrefab;
                blood.GetComponent<Renderer>().material = insectBloodMat;
            }
        }
    }

    public void stopBloodFlow()
    {
        blood.Stop();
        isBloodFlowing = false;
    }

    public bool isBloodFlowingNow()
    {
        return isBloodFlowing;
    }

    private IEnumerator createBlood(float waitTime, Vector3 position)
    {
        yield return new WaitForSeconds(waitTime);
        // usedBloodPrefab is read when the delay ends, not when the drop was scheduled, so
        // switching blood type mid-fall changes decals already on their way.
        GameObject usedBlood = Instantiate(usedBloodPrefab, position, Quaternion.Euler(90f, 0f, Random.Range(0, 180)));
        usedBlood.transform.localScale = usedBlood.transform.localScale * Random.Range(0.75f, 1.5f);
        usedBlood.transform.parent = animal;
        StartCoroutine(removeBlood(7, usedBlood));
    }

    private IEnumerator removeBlood(float waitTime, GameObject blood)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(blood);
    }

    private IEnumerator destroyBlood(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }

    private IEnumerator stopBloodFlowSchedule(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        stopBloodFlow();
    }
}
