/*
 * Handles one spike's trigger contacts. A collider without a DamageTaker gets a metal sound, and
 * one with a DamageTaker gets a flesh sound, an optional blood splash and hitDamage as damage.
 * Each case has its own half-second cooldown, and colliders under the owning animal are ignored.
 */
using UnityEngine;

public class SteelRhinoSpikeHit : MonoBehaviour {

	public AudioClip fleshHit;
	public AudioClip metalHit;
	public Rigidbody headRigidBody;
	public GameObject bloodSplashPrefab;
	public Transform animalObject;
	public IAnimal animalScript;

	private float nextTimeCanHitMetal;
	private float nextTimeCanHitFlesh;
	private float hitDamage = 50.0f;

	private void Start () {
		animalScript = animalObject.GetComponent<IAnimal>();
	}

	private void OnTriggerEnter(Collider other) {
		DamageTaker damageTaker = other.GetComponent<DamageTaker>();
		if(damageTaker == null){
			if(!other.transform.IsChildOf(animalObject.transform)){
				if(Time.timeSinceLevelLoad > nextTimeCanHitMetal){
					nextTimeCanHitMetal = Time.timeSinceLevelLoad + 0.5f;
					AudioManager.addAudioJob(new AudioJob(metalHit, transform.position, 0.2f, 0.5f));
				}
			}
		} else {
			if(!other.transform.IsChildOf(animalObject.transform)){
				if(Time.timeSinceLevelLoad > nextTimeCanHitFlesh){
					nextTimeCanHitFlesh = Time.timeSinceLevelLoad + 0.5f;
					// A flesh hit also delays the metal cooldown, so no metal sound follows within
					// half a second.
					nextTimeCanHitMetal = Time.timeSinceLevelLoad + 0.5f;
					AudioManager.addAudioJob(new AudioJob(fleshHit, transform.position, 0.2f, 0.5f));
					if(GameSettings.isGoreOn()){
						GameObject newSplash = GameObject.Instantiate(bloodSplashPrefab, transform.position, Quaternion.identity);
						// The splash points upward and is parented to the damage taker's parent,
						// so it moves with that body.
						newSplash.transform.forward = Vector3.up;
						newSplash.transform.parent = damageTaker.transform.parent;
						newSplash.GetComponent<BloodSplashControl>().animal = animalObject;
						newSplash.GetComponent<BloodSplashControl>().bloodType = damageTaker.getBloodType();
					}
					damageTaker.dealDirectDamage(hitDamage, headRigidBody, this.animalScript);
				}
			}
		}
	}

	/// <summary>
	/// This multiplies rather than sets, so calls compound: 50 times 2 times 1.5 gives 150.
	/// </summary>
	public void overrideHitDamage(float multiplier){
		hitDamage *= multiplier;
	}
}
