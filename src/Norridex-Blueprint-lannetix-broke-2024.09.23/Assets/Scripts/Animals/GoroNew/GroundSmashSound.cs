/*
 * On a trigger entry from a collider whose GameObject is on layer 11, adds an audio job for the
 * clip at this object's position, then ignores further entries for coolOffTime seconds.
 */
using UnityEngine;

public class GroundSmashSound : MonoBehaviour
{
    public AudioClip sound;
    public float volume;
    public float coolOffTime;
    private float nextTimeCanSound;

    private void OnTriggerEnter(Collider other)
    {
        if (Time.timeSinceLevelLoad > nextTimeCanSound &&
             other.gameObject.layer == 11)
        {
            nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
            AudioManager.addAudioJob(new AudioJob(sound, transform.position, volume, 0.8f));
        }
    }
}
