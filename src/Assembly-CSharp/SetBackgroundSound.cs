/*
 * Swaps the background clip on enable while keeping the relative position: 30 s into a 120 s clip
 * resumes at a quarter of the new one.
 */
using UnityEngine;

public class SetBackgroundSound : MonoBehaviour
{
	public AudioSource backgroundAudioSource;

	public AudioClip backgroundAudioClip;

	private void OnEnable()
	{
		float playbackFraction = backgroundAudioSource.time / backgroundAudioSource.clip.length;
		backgroundAudioSource.Stop();
		if (backgroundAudioClip != null)
		{
			backgroundAudioSource.clip = backgroundAudioClip;
			backgroundAudioSource.time = playbackFraction * backgroundAudioClip.length;
			backgroundAudioSource.Play();
		}
	}
}
