/*
 * Handles the spider's death from a starting health of 500. On death it lowers the shared alive
 * count and destroys the venom injector object, the angle copier and the five damage taker
 * objects. It then cross-fades the animators to dead poses. Timed coroutines follow: after 1 s the
 * body parts get light masses and the total is recomputed, and after 1 s the animators are
 * removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaberToothedSpiderDamageProcessor : IDamageTakerProcessor
{
	public SaberToothedSpiderRigidBodyControl rigidBodyControl;

	public Animator fangsAnimator;
	public Animator legsAnimator;
	public Animator assAnimator;

	public GameObject damageTaker1;
	public GameObject damageTaker2;
	public GameObject damageTaker3;
	public GameObject damageTaker4;
	public GameObject damageTaker5;

	public GameObject venomInjector;

	public SaberToothedSpiderAngleCopy jointAngleCopy;

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 500f;
	}

	public override void processDeathExtra()
	{
		animalScript.decreaseAliveCount();

		//Dispose components
		Destroy(venomInjector);
		Destroy(jointAngleCopy);
		Destroy(damageTaker1);
		Destroy(damageTaker2);
		Destroy(damageTaker3);
		Destroy(damageTaker4);
		Destroy(damageTaker5);
		//End Dispose components

		fangsAnimator.CrossFade("FangsDead", 0.5f);
		legsAnimator.CrossFade("LegsDead", 0.5f);
		assAnimator.CrossFade("AssIdle", 0.5f);

		// Both coroutines start together, so the mass change and the animator removal both happen
		// 1 s after death; until then the dead clips keep playing.
		StartCoroutine(changeMass(1f));
		
		StartCoroutine(destroyAnimators(1f));

		StartCoroutine(showBloodPool(3f));
	}

	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// The fangs and eight legs at 0.2 and the torso and ass at 0.5 give a new total of 2.8;
		// computeTotalMass keeps the old total as previousMass.
		rigidBodyControl.fangs.mass = 0.2f;
		rigidBodyControl.torso.mass = 0.5f;
		rigidBodyControl.ass.mass = 0.5f;
		rigidBodyControl.legL1.mass = 0.2f;
		rigidBodyControl.legL2.mass = 0.2f;
		rigidBodyControl.legL3.mass = 0.2f;
		rigidBodyControl.legL4.mass = 0.2f;
		rigidBodyControl.legR1.mass = 0.2f;
		rigidBodyControl.legR2.mass = 0.2f;
		rigidBodyControl.legR3.mass = 0.2f;
		rigidBodyControl.legR4.mass = 0.2f;
		rigidBodyControl.computeTotalMass();
	}

	private IEnumerator destroyAnimators(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(fangsAnimator);
		Destroy(legsAnimator);
		Destroy(assAnimator);
	}
}
