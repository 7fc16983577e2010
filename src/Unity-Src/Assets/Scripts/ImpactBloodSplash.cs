/*
 * Starts a blood splash and plays an impact sound when this trigger collider enters a damage taker
 * from another team. The animal script gives the team and the sound position. Each enable stops
 * any splash and allows one impact sound again.
 */
using UnityEngine;

public class ImpactBloodSplash : MonoBehaviour
{
    public BloodSplash bloodSplash;
    public AudioClip swingImpactSound;
    public GameObject animalScriptObject;
    private IAnimal animalScript;
    private bool impactSoundPlayed;

    private void Start()
    {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
    }

    /// <summary>
    /// Resets per activation, so each enabled swing can play its impact sound once.
    /// </summary>
    private void OnEnable()
    {
        bloodSplash.stopBloodFlow();
        impactSoundPlayed = false;
    }

    private void OnDisable()
    {
        // The flow is stopped on disable only when gore is on. With gore off no flow is started,
        // so there is nothing to stop.
        if (GameSettings.isGoreOn())
        {
            bloodSplash.stopBloodFlow();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var damageTaker = other.GetComponent<DamageTaker>();
        // A hit is ignored while a splash is already flowing, so overlapping triggers do not
        // restart it.
        if (damageTaker != null && damageTaker.getAnimalScript().getTeam() != animalScript.getTeam() && !bloodSplash.isBloodFlowingNow())
        {
            if (GameSettings.isGoreOn())
            {
                bloodSplash.startBloodFlow(damageTaker.getBloodType());
            }

            // The sound plays only on the first qualifying contact since the last enable, even
            // with gore off.
            if (!impactSoundPlayed)
            {
                impactSoundPlayed = true;
                AudioManager.addAudioJob(new AudioJob(swingImpactSound, animalScript.animalInfo.transform.position, 1f,
                    0.6f));
            }
        }
    }
}
