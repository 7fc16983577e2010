/*
 * Queues a one-shot sound at this object's position each time it is enabled.
 */
using UnityEngine;

public class SoundOnEnable : MonoBehaviour
{
	public AudioClip sound;

	public float volume;

	public float spacialBlend;

	private void OnEnable()
	{
		AudioManager.addAudioJob(new AudioJob(sound, base.transform.position, volume, spacialBlend));
	}
}
