/*
 * Sting trigger. Contact with a DamageTaker on another team deals 15 direct damage, plays the
 * sting sound and, with gore on, spawns a blood burst. The burst takes the victim's blood type and
 * is parented to the scorpion. It then calls injectVenom. After each hit the sting cannot hit
 * again for 2 seconds of level time.
 */
using UnityEngine;


public class EmperorScorpionVenomInjector : IVenomInjector
{

	public EmperorScorpion scorpionScript;
	public AudioClip stingSound;
	public GameObject stingBloodExplosionPrefab;
	public Rigidbody stingRigidBody;
	public Transform bloodExplosionPosition;



	private float timeTillCanPierceAgain = 0.0f;

	private void OnTriggerEnter(Collider other)
	{
		// The cooldown is checked before GetComponent, so contacts during it cost nothing.
		if (Time.timeSinceLevelLoad > timeTillCanPierceAgain)
		{
			DamageTaker damageTaker = other.GetComponent<DamageTaker>();
			if (damageTaker != null && damageTaker.getTeam() != scorpionScript.getTeam())
			{
				// The cooldown is set only on a valid enemy hit, so same-team contacts don't use
				// it up. A hit at 10.0 s blocks further hits until after 12.0 s.
				timeTillCanPierceAgain = Time.timeSinceLevelLoad + 2.0f;
				
				damageTaker.dealDirectDamage(15.0f, stingRigidBody, scorpionScript);
				AudioManager.addAudioJob(new AudioJob(stingSound, transform.position, 0.3f, 0.7f));
				if (GameSettings.isGoreOn())
				{
					GameObject stingBloodExplosion = (GameObject)Instantiate(stingBloodExplosionPrefab, bloodExplosionPosition.position, Quaternion.identity);
					stingBloodExplosion.GetComponent<BloodSingleExplosion>().bloodType = damageTaker.getAnimalScript().getDamageProcessor().getBloodType();
					// Parenting to the scorpion makes the blood burst move with it.
					stingBloodExplosion.transform.parent = scorpionScript.transform;
				}
				injectVenom(damageTaker);
			}

		}
	}




}
