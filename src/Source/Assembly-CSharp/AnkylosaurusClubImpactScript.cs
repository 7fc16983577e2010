/*
 * Handles hits from one tail-club trigger collider. Touching a DamageTaker from another team
 * starts blood flow when gore is on and plays a single impact sound. Because the paired script is
 * marked as well, the two clubs make only one sound per activation.
 */
using UnityEngine;

public class AnkylosaurusClubImpactScript : MonoBehaviour
{
    public BloodSplash bloodSplash;
    public AudioClip swingImpactSound;

    public IAnimal animalScript;
    public AnkylosaurusClubImpactScript otherScript;

    private bool impactSoundPlayed;

    private void OnEnable()
    {
        // The swing colliders are toggled with SetActive, so this resets the sound flag for each
        // swing.
        impactSoundPlayed = false;
    }

    private void OnDisable()
    {
        if (GameSettings.isGoreOn())
        {
            // Blood flow started during a swing stops when the collider is disabled at the end of
            // it.
            bloodSplash.stopBloodFlow();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        DamageTaker damageTaker = other.GetComponent<DamageTaker>();

        if (damageTaker != null)
        {
            // Hits on the same team are ignored.
            if (damageTaker.getAnimalScript().getTeam() != animalScript.getTeam())
            {
                if (GameSettings.isGoreOn())
                {
                    bloodSplash.startBloodFlow(damageTaker.getBloodType());
                }

                if (impactSoundPlayed == false)
                {
                    impactSoundPlayed = true;
                    // Marks the partner script too, so its hit in the same swing stays silent.
                    otherScript.impactSoundPlayed = true;
                    AudioManager.addAudioJob(new AudioJob(swingImpactSound, transform.position, 1, 0.7f));
                }
            }
        }
    }
}
