/*
 * On every enable, loads this clip and volume into the shared audio source and plays it, replacing
 * its previous clip.
 */
using UnityEngine;

public class PlayClipOnGeneralAudioSource : MonoBehaviour {
    public float        volume;
    public AudioClip    clip;
    public AudioSource  generalAudioSource;

    void OnEnable() {
        generalAudioSource.volume = volume;
        generalAudioSource.clip = clip;
        generalAudioSource.Play();
    }
}
