/*
 * Makes an animal swell and burst. OnEnable records two deadlines and gathers every Rigidbody
 * below the object. Update grows those bodies after 0.1 s, and at 0.5 s it calls blowUp, hides the
 * skin, kills the animal through its IAnimal and removes this component. With gore on, blowUp
 * spawns a mass-scaled blood splash for each body and destroys that body.
 */
using System.Collections.Generic;

using UnityEngine;


public class AnnihilatorScript : MonoBehaviour
{

    public GameObject bloodSplashPrefab;
    private List<Rigidbody> rigidBodies = new List<Rigidbody>();
    private float timeToStartBloating, timeToKill;
    private IAnimal animalScript;

    private void OnEnable()
    {
        timeToStartBloating = Time.timeSinceLevelLoad + 0.1f;
        timeToKill = Time.timeSinceLevelLoad + 0.5f;
        animalScript = GetComponent<IAnimal>();
        // Collects bodies recursively through all descendants; the root's own Rigidbody is not
        // included.
        searchForJoints(gameObject.transform);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeSinceLevelLoad > timeToStartBloating)
        {
            foreach (Rigidbody body in rigidBodies)
            {
                // Each axis grows by deltaTime per frame, which is 1 unit per second, or about 0.4
                // units by the 0.5 s kill.
                body.transform.localScale = body.transform.localScale + new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);
            }
        }
        if (Time.timeSinceLevelLoad > timeToKill)
        {
            blowUp();
            animalScript.skinRenderer.enabled = false;

            animalScript.kill();
            // Removing the component stops Update, so the burst happens once.
            Destroy(this);
        }
    }

    void searchForJoints(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Rigidbody body = child.GetComponent<Rigidbody>();
            if (body != null)
            {
                rigidBodies.Add(body);
            }
            searchForJoints(child);
        }
    }

    void blowUp()
    {
        if (GameSettings.isGoreOn())
        {
            foreach (Rigidbody body in rigidBodies)
            {
                float scale = getBloodScaleFromMass(body.mass);

                GameObject blood = Instantiate(bloodSplashPrefab, body.position, Quaternion.identity);
                blood.transform.localScale = blood.transform.localScale * scale;
                blood.transform.parent = transform;
                // The splash takes the animal's Rigidbody velocity, and its AnnihilatorBloodSplash
                // gets the animal's blood type and the same mass-based scale.
                blood.transform.Find("BloodExplosion").GetComponent<Rigidbody>().velocity = animalScript.animalInfo.GetComponent<Rigidbody>().velocity;
                AnnihilatorBloodSplash script = blood.transform.Find("BloodSplash").GetComponent<AnnihilatorBloodSplash>();
                script.bloodType = animalScript.getDamageProcessor().getBloodType();
                script.scale = scale;
                Destroy(body.gameObject);
            }
        }
    }

    float getBloodScaleFromMass(float mass)
    {
        // Computes sqrt(mass / 20) clamped to 0.5–5: mass 80 gives 2, mass 1 gives 0.22 raised to
        // 0.5, and mass 1000 gives 7.07 cut to 5.
        float scale = Mathf.Sqrt(mass / 20);
        if (scale > 5)
        {
            scale = 5;
        }
        if (scale < 0.5f)
        {
            scale = 0.5f;
        }
        return scale;
    }
}
