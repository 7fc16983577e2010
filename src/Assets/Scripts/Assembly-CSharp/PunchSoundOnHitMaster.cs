/*
 * Plays one of three punch clips at this object's position when makeSound is called. Every
 * detector that calls it shares one cooldown of coolOffTime seconds.
 */
using UnityEngine;

public class PunchSoundOnHitMaster : MonoBehaviour
{
	public float volume;
	public float coolOffTime;
	public AudioClip punchSound1;
	public AudioClip punchSound2;
	public AudioClip punchSound3;

	private float nextTimeCanSound;

	public void makeSound(){		
		if(Time.timeSinceLevelLoad > nextTimeCanSound){
			nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
			// The cooldown is set before the pick, so a pick outside 1 to 3 would play nothing and
			// still block sound for the whole cooldown.
			int rand = Util.rand(1, 3);
			if(rand == 1){
				AudioManager.addAudioJob(new AudioJob(punchSound1, this.transform.position, volume, 0.8f));
			} else if(rand == 2){
				AudioManager.addAudioJob(new AudioJob(punchSound2, this.transform.position, volume, 0.8f));
			} else if(rand == 3){
				AudioManager.addAudioJob(new AudioJob(punchSound3, this.transform.position, volume, 0.8f));
			}
		}
	}
}
