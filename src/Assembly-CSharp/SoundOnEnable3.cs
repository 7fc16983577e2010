/*
 * On enable, hands three clips with position, volume, spatial blend, sound ID and minimum interval
 * to Util.playOneOfThreeSounds.
 */
using UnityEngine;

public class SoundOnEnable3 : MonoBehaviour
{
	public AudioClip sound1;

	public AudioClip sound2;

	public AudioClip sound3;

	public float volume;

	public float spacialBlend;

	public float minSoundInterval;

	public string soundID;

	private void OnEnable()
	{
		Util.playOneOfThreeSounds(sound1, sound2, sound3, base.transform.position, volume, spacialBlend, soundID, minSoundInterval);
	}
}
