/*
 * Plays an impact sound when a melee weapon's trigger touches something outside its own animal,
 * choosing a random clip from a list based on the other object's tag.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MeeleWeaponImpactSound : MonoBehaviour
{
	public float volume;
	protected List<AudioClip> defaultSounds;
	protected List<AudioClip> hardRockSounds;
	protected List<AudioClip> hardMetalSounds;
	public Transform animal;
	public abstract void extraStart();
	private float nextTimeCanSound = 0;
 	private void Start()
 	{
		defaultSounds = new List<AudioClip>();
		hardRockSounds = new List<AudioClip>();
		hardMetalSounds = new List<AudioClip>();
		nextTimeCanSound = 0;
		// The lists are created before extraStart so a subclass can fill them. An empty list makes
		// the clip lookup index 0 and throw.
		extraStart();
 	}
 	private void OnTriggerEnter(Collider other)
 	{
		// Colliders anywhere under the animal are ignored, and a 0.5-second cooldown keeps
		// repeated contacts from stacking sounds.
		if (Time.timeSinceLevelLoad > nextTimeCanSound && !(other.gameObject.transform.IsChildOf(animal)))
		{
			nextTimeCanSound = Time.timeSinceLevelLoad + 0.5f;
			if (other.gameObject.tag == "HardMetalSound")
				AudioManager.addAudioJob(new AudioJob(hardMetalSounds[Random.Range(0, hardMetalSounds.Count)], transform.position, this.volume, 0.5f));
			else if (other.gameObject.tag == "HardRockSound")
				AudioManager.addAudioJob(new AudioJob(hardRockSounds[Random.Range(0, hardRockSounds.Count)], transform.position, volume, 0.5f));
			else
				AudioManager.addAudioJob(new AudioJob(defaultSounds[Random.Range(0, defaultSounds.Count)], transform.position, volume, 0.5f));
		}
 	}
}
