/*
 * On any trigger entry, at most once per coolOffTime seconds, asks Util to play one of three clips
 * here, passing soundID and coolOffTimeGlobal on.
 */
using UnityEngine;

public class SoundOnTrigger : MonoBehaviour
{
	public AudioClip sound1;
	public AudioClip sound2;
	public AudioClip sound3;
	public float volume;
	public float spatialBlend;
	public float coolOffTime;
	public float coolOffTimeGlobal;
	public string soundID;

	private float nextTimeCanSound;
	void OnTriggerEnter(Collider other) {
		if(Time.timeSinceLevelLoad > nextTimeCanSound){
			nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
			Util.playOneOfThreeSounds(sound1, sound2, sound3, transform.position, volume, spatialBlend, soundID, coolOffTimeGlobal);
		}
	}
}
