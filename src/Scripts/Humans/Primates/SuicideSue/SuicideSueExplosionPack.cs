/*
 * Counts down with a blinking, beeping light once enabled, then blows up. Each toggle shortens the
 * interval by 0.025 s, down to 0.05 s, and beeps whenever the lit material is set. After 3 s it
 * moves under the character and kills it if still alive. 0.05 s later it hides the mesh, armature
 * and animation objects and turns on the explosion, with blood only when gore is on. It destroys
 * itself 14 s later.
 */
using System.Collections;
using UnityEngine;

public class SuicideSueExplosionPack : MonoBehaviour
{
    public AudioClip beep;
    public Renderer packLight;
    public Material lightOn;
    public Material lightOff;
    public Transform suicideSue;
    public GameObject suicideSueMesh;
    public GameObject suicideSueArmature;
    public GameObject suicideSueAnimation;
    public GameObject explosion;
    public GameObject bloodExplosion;
    public GameObject bloodSplash;
    public SuicideSueDamageProcessor damageProcessor;

    private float nextTimeToSwitch;
    private float interval;
    private float timeToExplosion;
    private bool dark;
    private bool done;

    private void OnEnable()
    {
        dark = true;
        done = false;
        interval = 0.3f;
        // Both times are absolute and set in OnEnable, so each enabling restarts the countdown.
        timeToExplosion = Time.timeSinceLevelLoad + 3f;
        nextTimeToSwitch = Time.timeSinceLevelLoad + interval;
    }

    private void Update()
    {
        if (!done)
        {
            if (Time.timeSinceLevelLoad > nextTimeToSwitch)
            {
                // Intervals run 0.275, 0.25 and so on, reaching the 0.05 floor by the tenth
                // toggle.
                interval -= 0.025f;
                if (interval < 0.05f)
                {
                    interval = 0.05f;
                }
                nextTimeToSwitch = Time.timeSinceLevelLoad + interval;

                // Renderer.materials returns a copy of the array, so slot 2 is edited and the
                // array is assigned back.
                Material[] mats = packLight.materials;
                if (dark)
                {
                    dark = false;
                    mats[2] = lightOn;
                }
                else
                {
                    dark = true;
                    mats[2] = lightOff;
                }
                packLight.materials = mats;

                if (!dark)
                {
                    AudioManager.addAudioJob(new AudioJob(beep, transform.position, 0.4f));
                }
            }

            if (Time.timeSinceLevelLoad > timeToExplosion)
            {
                // done is set first, so later frames never start the coroutines again.
                done = true;
                transform.parent = suicideSue;
                // Kill runs only while health is positive, so a body that is already dead is not
                // killed twice.
                if (damageProcessor.getHealth() > 0)
                {
                    damageProcessor.getAnimalScript().kill();
                }

                StartCoroutine(explode(0.05f));
                StartCoroutine(selfDestroy(14));
            }
        }
    }

    IEnumerator explode(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        suicideSueMesh.SetActive(false);
        suicideSueArmature.SetActive(false);
        suicideSueAnimation.SetActive(false);
        explosion.SetActive(true);
        if (GameSettings.isGoreOn())
        {
            bloodExplosion.SetActive(true);
            bloodSplash.SetActive(true);
        }
    }

    IEnumerator selfDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Destroy(this.gameObject);
    }
}
