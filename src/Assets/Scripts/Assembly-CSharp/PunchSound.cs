/*
 * Plays the punch clip at this object's position when any collider enters its trigger, at most
 * once per coolOffTime seconds; enabling resets the cooldown.
 */
using UnityEngine;

public class PunchSound : MonoBehaviour
{
	public float volume;
	public float coolOffTime;
	public AudioClip punchSound;

	private float nextTimeCanSound;
	void OnEnable(){
		nextTimeCanSound = 0.0f;
	}

	void OnTriggerEnter(Collider other) {
		if(Time.timeSinceLevelLoad > nextTimeCanSound){
			nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
			AudioManager.addAudioJob(new AudioJob(punchSound, this.transform.position, volume, 0.5f));
		}
	}
}
