/*
 * Passes trigger contacts to the master for a sound. It skips the animal's own colliders, other
 * triggers and, when ignoreGround is set, layer 11.
 */
using UnityEngine;

public class PunchSoundOnHitDetector : MonoBehaviour
{
	public Transform animal;
	public bool ignoreGround;
	public PunchSoundOnHitMaster master;

	void OnTriggerEnter(Collider other) {
		if(!other.transform.IsChildOf(animal)){
			if(other.gameObject.layer != 11 ||  !ignoreGround){
				if(!other.isTrigger){
					master.makeSound();
				}
			}
		}
	}
}
