/*
 * When any collider outside the demon's own hierarchy enters the trigger, spawns one shockwave
 * explosion at this position, gives it the demon as owner, then disables the assigned collider.
 */
using UnityEngine;

public class DemonShockWave : MonoBehaviour {
	
	public Demon demonScript;
	public GameObject showWavePrefab;
	public Collider kollider;
	private float damageMultiplier = 1;
	
	private void OnTriggerEnter(Collider other) {
		if (!other.transform.IsChildOf(demonScript.transform)) {
			GameObject instance = Instantiate(showWavePrefab, this.transform.position, 
(Quaternion.identity)) as GameObject;
			MineExplosion explosion = instance.GetComponent<MineExplosion>();
			explosion.ownerAnimal = demonScript;
			// Scales only this instance's value, e.g. 100 × 1.5 = 150. The multiplier is replaced,
			// not compounded, by setDamageMultiplier.
			explosion.maxDamage = explosion.maxDamage * damageMultiplier;
			kollider.enabled = false;
		}
	}
	
	public void setDamageMultiplier(float damageMultiplier) {
		this.damageMultiplier = damageMultiplier;
	}

}
