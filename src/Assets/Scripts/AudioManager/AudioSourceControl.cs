/*
 * Fades a background music AudioSource in or out toward the volume GameSettings.audioMaxVolumes
 * gives for musicType. Playback starts once the volume rises above zero and stops once it falls to
 * zero. turnAudioOn and turnAudioOff only flip the direction of the fade.
 */
using UnityEngine;

public class AudioSourceControl : MonoBehaviour
{
    public BACKGROUND_MUSIC_TYPE musicType;
    public float phadeLength;

    private float maxVolume;
    private AudioSource audioSource;
    private bool audioOn;

    // Start is called before the first frame update
    void Start()
    {
        maxVolume = GameSettings.audioMaxVolumes[musicType];
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (audioOn)
        {
            if(audioSource.volume < maxVolume)
            {
                // The step is maxVolume/phadeLength per second, so a full fade takes phadeLength
                // seconds. With maxVolume 0.6 and phadeLength 3, volume climbs 0.2 per second.
                audioSource.volume = audioSource.volume + (maxVolume / phadeLength * Time.deltaTime);

            }
        }
        else
        {
            if(audioSource.volume > 0)
            {
                audioSource.volume = audioSource.volume - (maxVolume / phadeLength * Time.deltaTime);
            }
        }

        if (audioSource.volume <= 0f && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        else if (audioSource.volume > 0f && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
    }

    public bool isAudioOn()
    {
        return audioOn;
    }

    public void turnAudioOn()
    {
        audioOn = true;
    }

    public void turnAudioOff()
    {
        audioOn = false;
    }
}
