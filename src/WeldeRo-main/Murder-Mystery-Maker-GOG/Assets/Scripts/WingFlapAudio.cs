using UnityEngine;

public class WingFlapAudio : MonoBehaviour
{
    public AudioClip wingFlap;

    /// <summary>
    /// Each enable queues one AudioJob that plays wingFlap at the object's current position.
    /// </summary>
    void OnEnable()
    {
        AudioManager.addAudioJob(new AudioJob(
                wingFlap,
                transform.position,
                0.15f,
                0.7f
                ));
    }
}
