/*
 * Plays one of three hit clips at this object's position, at most once per timeBetweenSounds
 * seconds of level time.
 */
using UnityEngine;

public class OnHitSound : MonoBehaviour
{
    public float timeBetweenSounds;
    public float volume;
    public AudioClip hitSound1;
    public AudioClip hitSound2;
    public AudioClip hitSound3;

    private float timeTillCanSoundAgain;

    public void playHitSound()
    {
        // Strict test: after a play at 2.0 with a 0.5 gap, calls are ignored until the level time
        // passes 2.5.
        if (Time.timeSinceLevelLoad > timeTillCanSoundAgain)
        {
            timeTillCanSoundAgain = Time.timeSinceLevelLoad + timeBetweenSounds;
            Util.playOneOfThreeSounds(hitSound1, hitSound2, hitSound3, transform.position, volume, 0.7f, "OnHitSound123", 0.06f);
        }
    }
}
