/*
 * Plays a random punch sound and deals direct damage when a body part with a DamageTaker, outside
 * the owner's hierarchy, enters the trigger.
 */
using UnityEngine;

public class KickSoundAndInflicter : MonoBehaviour {
	
	public IAnimal animalScript;
	public Rigidbody spine;
	public float volume;
	public float coolOffTime;
	public AudioClip punchSound1;
	public AudioClip punchSound2;
	public AudioClip punchSound3;
	public float hitDamage;
	private float nextTimeCanSound;
	
	private void OnTriggerEnter(Collider other) {
		DamageTaker damageTaker = other.GetComponent<DamageTaker>();
		// One cooldown gates both sound and damage: with coolOffTime 0.5, a hit at 10.0 s blocks
		// further hits until after 10.5 s.
		if (Time.timeSinceLevelLoad > nextTimeCanSound && damageTaker != null && animalScript != null && !other.transform.IsChildOf(animalScript.transform)) {
			nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
			int soundType = Util.rand(0, 2);
			if (soundType == 0) {
				AudioManager.addAudioJob(new AudioJob(punchSound1, this.transform.position, volume, 0.8f));
			} else if (soundType == 1) {
				AudioManager.addAudioJob(new AudioJob(punchSound2, this.transform.position, volume, 0.8f));
			} else if (soundType == 2) {
				AudioManager.addAudioJob(new AudioJob(punchSound3, this.transform.position, volume, 0.8f));
			}
			// The sound plays for teammates too; only damage needs different teams.
			if (damageTaker.getAnimalScript().getTeam() != animalScript.getTeam()) {
				damageTaker.dealDirectDamage(hitDamage, spine, animalScript);
			}
		}
	}

}
