/*
 * Holds one sound request for AudioManager: the clip, the world position to play it at, its volume
 * and its spatial blend, which AudioManager copies onto a pooled AudioSource.
 */
using UnityEngine;

public class AudioJob
{
    private AudioClip audioClip;
    private Vector3 position;
    private float volume;
    private float spacialBlend;
    
    public AudioClip AudioClip { get => audioClip; set => audioClip = value; }
    public Vector3 Position { get => position; set => position = value; }
    public float Volume { get => volume; set => volume = value; }
    public float SpacialBlend { get => spacialBlend; set => spacialBlend = value; }
    
    /// <summary>
    /// Defaults the spatial blend to 1, the fully 3D end of Unity's 0 to 1 range, so the sound
    /// attenuates with distance from Position.
    /// </summary>
    public AudioJob(AudioClip audioClip, Vector3 position, float volume)
    {
        this.audioClip = audioClip;
        this.position = position;
        this.volume = volume;
        this.spacialBlend = 1.0f;
    }
    
    public AudioJob(AudioClip audioClip, Vector3 position, float volume, float spacialBlend)
    {
        this.audioClip = audioClip;
        this.position = position;
        this.volume = volume;
        this.spacialBlend = spacialBlend;
    }
}
