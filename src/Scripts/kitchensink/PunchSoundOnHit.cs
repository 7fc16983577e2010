/*
 * When another collider enters this trigger, plays one of seven punch clips at random through
 * AudioManager, at this object's position and limited by a cooldown.
 */
using UnityEngine;
using System;

public class PunchSoundOnHit : MonoBehaviour
{
	public Transform animal;
	public bool ignoreGround;
	public float volume;
	public float coolOffTime;
	public AudioClip punchSound1;
	public AudioClip punchSound2;
	public AudioClip punchSound3;
	public AudioClip punchSound4;
	public AudioClip punchSound5;
	public AudioClip punchSound6;
	public AudioClip punchSound7;

	private float nextTimeCanSound;

	private void OnTriggerEnter(Collider other)
	{
		// IsChildOf is also true for the animal itself, so the owner's own colliders never sound.
		// Layer 11 is skipped only when ignoreGround is set.
		if (Time.timeSinceLevelLoad > nextTimeCanSound && !other.transform.IsChildOf(animal) && (other.gameObject.layer != 11 || ignoreGround == false))
		{
			// With a coolOffTime of 0.5 and a hit at 3.0, the next sound needs a time above 3.5.
			// Since nextTimeCanSound starts at 0, the first hit after load sounds.
			nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
			// The integer overload excludes the maximum, so this yields 0 to 6.
			int soundIndex = UnityEngine.Random.Range(0, 7);
			if (soundIndex == 0)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound1, base.transform.position, volume, 0.7f));
			}
			else if (soundIndex == 1)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound2, base.transform.position, volume, 0.7f));
			}
			else if (soundIndex == 2)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound3, base.transform.position, volume, 0.7f));
			}
			else if (soundIndex == 3)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound4, base.transform.position, volume, 0.7f));
			}
			else if (soundIndex == 4)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound5, base.transform.position, volume, 0.7f));
			}
			else if (soundIndex == 5)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound6, base.transform.position, volume, 0.7f));
			}
			else if (soundIndex == 6)
			{
				AudioManager.addAudioJob(new AudioJob(punchSound7, base.transform.position, volume, 0.7f));
			}
		}
	}
}
