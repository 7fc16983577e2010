/*
 * When a layer-26 collider enters, enables the blocker collider and hides the hit object for one
 * second, then restores both. If a second entry comes while a block is running, its coroutine
 * overlaps, and the first to finish ends the block early.
 */
using UnityEngine;
using System.Collections;

public class SteelRhinoSpikeBlockDetection : MonoBehaviour {
	
	public BoxCollider blockerCollider;
	public GameObject hitObject;
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.layer == 26){
			blockerCollider.enabled = true;
			hitObject.SetActive(false);
			StartCoroutine(disableBlockerCollider(1f));
		}
	}
	
	private IEnumerator disableBlockerCollider(float waitTime){
		yield return new WaitForSeconds(waitTime);
		blockerCollider.enabled = false;
		hitObject.SetActive(true);
	}
}
