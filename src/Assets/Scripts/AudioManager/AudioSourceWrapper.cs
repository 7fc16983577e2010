/*
 * Fades the referenced AudioSource between zero and volume over phade seconds, driven by the flag
 * that play and stop set from outside.
 */
using UnityEngine;

public class AudioSourceWrapper : MonoBehaviour
{
    public AudioSource audioSource;
    public float volume;
    public float phade;

    private bool isAudioPlaying;

    // Update is called once per frame
    void Update()
    {
        if (isAudioPlaying)
        {
            if (!audioSource.isPlaying)
            {
                // Playback starts at once after play, so the fade-in is audible from its first
                // frame.
                audioSource.Play();
            }

            if(audioSource.volume < volume)
            {
                audioSource.volume = audioSource.volume + (volume * Time.deltaTime / phade);
            }
        }
        else
        {
            // Stop waits for the volume to reach exactly 0 after the fade-out, so the tail of the
            // sound is not cut off.
            if (audioSource.isPlaying && audioSource.volume == 0)
            {
                audioSource.Stop();
            }

            if(audioSource.volume > 0)
            {
                audioSource.volume = audioSource.volume - (volume * Time.deltaTime / phade);
            }
        }
    }

    public bool isPlaying()
    {
        return isAudioPlaying;
    }

    public void play()
    {
        isAudioPlaying = true;
    }

    public void stop()
    {
        isAudioPlaying = false;
    }
}
