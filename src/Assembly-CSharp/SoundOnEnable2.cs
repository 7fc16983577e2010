/*
 * On enable, passes the same clip in all three slots of Util.playOneOfThreeSounds, with ID and
 * interval.
 */
using UnityEngine;

public class SoundOnEnable2 : MonoBehaviour
{
	public AudioClip sound;

	public float volume;

	public float spacialBlend;

	public float minSoundInterval;

	public string soundID;

	private void OnEnable()
	{
		Util.playOneOfThreeSounds(sound, sound, sound, base.transform.position, volume, spacialBlend, soundID, minSoundInterval);
	}
}
