/*
 * On each enable, queues eighteen copies of one clip with AudioManager at this object's current
 * position, at full volume and with the default fully 3D blend.
 */
using UnityEngine;

public class Bla : MonoBehaviour
{
    public AudioClip audioClip;

    private void OnEnable()
    {
        // All eighteen land in the same frame's queue, so AudioManager plays as many as it has
        // free sources that frame and drops the rest; with all thirty sources free, every copy
        // plays. Since this runs in OnEnable, each re-enable of the object queues another
        // eighteen.
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
        AudioManager.addAudioJob(new AudioJob(audioClip, transform.position, 1));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
