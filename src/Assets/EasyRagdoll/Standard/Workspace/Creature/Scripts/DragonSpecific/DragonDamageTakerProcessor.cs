/*
 * Handles the dragon's death on top of the shared damage processing. It reports the animal dead
 * and makes every listed joint limp through DragonJointStrengthControl. It switches the fire
 * breath off and removes the bite, claw, damage-taking and animator objects, so that only the
 * passive ragdoll bodies stay. One second later a coroutine rewrites the mass of each ragdoll bone
 * and has DragonRigidBodyControl recompute its total. After three seconds showBloodPool is
 * started. getDefaultInitHealth returns a fixed starting health of 2400, and the other two hooks
 * add nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class DragonDamageTakerProcessor : IDamageTakerProcessor
{
	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
	}

	public override float getDefaultInitHealth()
	{
		return 2400f;
	}

	/// <summary>
	/// Runs when the dragon dies. breakAllLimbs comes before the other steps and clears its alive
	/// flag, so no later restoreLimbsStrength call can stiffen the joints again.
	/// </summary>
	public override void processDeathExtra()
	{
		this.animalScript.decreaseAliveCount();
		// breakAllLimbs reads its joints through a DragonAngleCopy, and it runs before any of the
		// Destroy calls below.
		this.jointStrengthControl.breakAllLimbs();
		// Disabling the component runs DragonFire.OnDisable, which turns off its trigger capsules,
		// stops its three particle systems and its fire sound, so the dead dragon stops pushing or
		// burning anything.
		this.dragonFire.enabled = false;
		// Object.Destroy takes effect at the end of the frame, so these references stay usable for
		// the rest of this call. The sequence removes the angle copier, the bite and claw objects
		// and all 57 damageTaker objects, and then the three Animator components.
		UnityEngine.Object.Destroy(this.jointAngleCopy);
		UnityEngine.Object.Destroy(this.jawBite);
		UnityEngine.Object.Destroy(this.footLClaw);
		UnityEngine.Object.Destroy(this.footRClaw);
		UnityEngine.Object.Destroy(this.damageTaker1);
		UnityEngine.Object.Destroy(this.damageTaker2);
		UnityEngine.Object.Destroy(this.damageTaker3);
		UnityEngine.Object.Destroy(this.damageTaker4);
		UnityEngine.Object.Destroy(this.damageTaker5);
		UnityEngine.Object.Destroy(this.damageTaker6);
		UnityEngine.Object.Destroy(this.damageTaker7);
		UnityEngine.Object.Destroy(this.damageTaker8);
		UnityEngine.Object.Destroy(this.damageTaker9);
		UnityEngine.Object.Destroy(this.damageTaker10);
		UnityEngine.Object.Destroy(this.damageTaker11);
		UnityEngine.Object.Destroy(this.damageTaker12);
		UnityEngine.Object.Destroy(this.damageTaker13);
		UnityEngine.Object.Destroy(this.damageTaker14);
		UnityEngine.Object.Destroy(this.damageTaker15);
		UnityEngine.Object.Destroy(this.damageTaker16);
		UnityEngine.Object.Destroy(this.damageTaker17);
		UnityEngine.Object.Destroy(this.damageTaker18);
		UnityEngine.Object.Destroy(this.damageTaker19);
		UnityEngine.Object.Destroy(this.damageTaker20);
		UnityEngine.Object.Destroy(this.damageTaker21);
		UnityEngine.Object.Destroy(this.damageTaker22);
		UnityEngine.Object.Destroy(this.damageTaker23);
		UnityEngine.Object.Destroy(this.damageTaker24);
		UnityEngine.Object.Destroy(this.damageTaker25);
		UnityEngine.Object.Destroy(this.damageTaker26);
		UnityEngine.Object.Destroy(this.damageTaker27);
		UnityEngine.Object.Destroy(this.damageTaker28);
		UnityEngine.Object.Destroy(this.damageTaker29);
		UnityEngine.Object.Destroy(this.damageTaker30);
		UnityEngine.Object.Destroy(this.damageTaker31);
		UnityEngine.Object.Destroy(this.damageTaker32);
		UnityEngine.Object.Destroy(this.damageTaker33);
		UnityEngine.Object.Destroy(this.damageTaker34);
		UnityEngine.Object.Destroy(this.damageTaker35);
		UnityEngine.Object.Destroy(this.damageTaker36);
		UnityEngine.Object.Destroy(this.damageTaker37);
		UnityEngine.Object.Destroy(this.damageTaker38);
		UnityEngine.Object.Destroy(this.damageTaker39);
		UnityEngine.Object.Destroy(this.damageTaker40);
		UnityEngine.Object.Destroy(this.damageTaker41);
		UnityEngine.Object.Destroy(this.damageTaker42);
		UnityEngine.Object.Destroy(this.damageTaker43);
		UnityEngine.Object.Destroy(this.damageTaker44);
		UnityEngine.Object.Destroy(this.damageTaker45);
		UnityEngine.Object.Destroy(this.damageTaker46);
		UnityEngine.Object.Destroy(this.damageTaker47);
		UnityEngine.Object.Destroy(this.damageTaker48);
		UnityEngine.Object.Destroy(this.damageTaker49);
		UnityEngine.Object.Destroy(this.damageTaker50);
		UnityEngine.Object.Destroy(this.damageTaker51);
		UnityEngine.Object.Destroy(this.damageTaker52);
		UnityEngine.Object.Destroy(this.damageTaker53);
		UnityEngine.Object.Destroy(this.damageTaker54);
		UnityEngine.Object.Destroy(this.damageTaker55);
		UnityEngine.Object.Destroy(this.damageTaker56);
		UnityEngine.Object.Destroy(this.damageTaker57);
		UnityEngine.Object.Destroy(this.legsAnimator);
		UnityEngine.Object.Destroy(this.wingsAnimator);
		UnityEngine.Object.Destroy(this.neckAnimator);
		// Both timers start now: the masses change after 1 second and the blood pool after 3.
		// Unity stops these coroutines if this object is destroyed or its GameObject is
		// deactivated before they run.
		base.StartCoroutine(this.changeMass(1f));
		base.StartCoroutine(this.showBloodPool(3f));
	}

	/// <summary>
	/// Waits waitTime seconds and then gives each ragdoll bone a fixed mass. Most segments get 0.3;
	/// the last tail piece, the second foot bones, the outer wing pieces and the head get 1; both
	/// spine bodies get 3. The values set here add up to 17.7. computeTotalMass must come after all
	/// the assignments so that the total it builds reflects them.
	/// </summary>
	private IEnumerator changeMass(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.rigidBodyControl.tail1.mass = 0.3f;
		this.rigidBodyControl.tail2.mass = 0.3f;
		this.rigidBodyControl.tail3.mass = 0.3f;
		this.rigidBodyControl.tail4.mass = 0.3f;
		this.rigidBodyControl.tail5.mass = 0.3f;
		this.rigidBodyControl.tail6.mass = 1f;
		this.rigidBodyControl.tibiaL.mass = 0.3f;
		this.rigidBodyControl.fibulaL.mass = 0.3f;
		this.rigidBodyControl.foot1L.mass = 0.3f;
		this.rigidBodyControl.foot2L.mass = 1f;
		this.rigidBodyControl.tibiaR.mass = 0.3f;
		this.rigidBodyControl.fibulaR.mass = 0.3f;
		this.rigidBodyControl.foot1R.mass = 0.3f;
		this.rigidBodyControl.foot2R.mass = 1f;
		this.rigidBodyControl.backSpine.mass = 3f;
		this.rigidBodyControl.frontSpine.mass = 3f;
		this.rigidBodyControl.wingL1.mass = 0.3f;
		this.rigidBodyControl.wingL2.mass = 0.3f;
		this.rigidBodyControl.wingL3.mass = 1f;
		this.rigidBodyControl.wingR1.mass = 0.3f;
		this.rigidBodyControl.wingR2.mass = 0.3f;
		this.rigidBodyControl.wingR3.mass = 1f;
		this.rigidBodyControl.neck1.mass = 0.3f;
		this.rigidBodyControl.neck2.mass = 0.3f;
		this.rigidBodyControl.neck3.mass = 0.3f;
		this.rigidBodyControl.head.mass = 1f;
		this.rigidBodyControl.jaw.mass = 0.3f;
		this.rigidBodyControl.computeTotalMass();
		yield break;
	}

	/// <summary>
	/// Scene references assigned from outside; processDeathExtra uses each of them once and checks
	/// none of them for null.
	/// </summary>
	public DragonJointStrengthControl jointStrengthControl;

	public DragonRigidBodyControl rigidBodyControl;

	public DragonAngleCopy jointAngleCopy;

	public GameObject jawBite;

	public GameObject footLClaw;

	public GameObject footRClaw;

	public DragonFire dragonFire;

	public Animator legsAnimator;

	public Animator wingsAnimator;

	public Animator neckAnimator;

	/// <summary>
	/// Fifty-seven separately named damage-taking objects. Each one is destroyed in
	/// processDeathExtra, so a new field must also be added there to be removed on death.
	/// </summary>
	public GameObject damageTaker1;

	public GameObject damageTaker2;

	public GameObject damageTaker3;

	public GameObject damageTaker4;

	public GameObject damageTaker5;

	public GameObject damageTaker6;

	public GameObject damageTaker7;

	public GameObject damageTaker8;

	public GameObject damageTaker9;

	public GameObject damageTaker10;

	public GameObject damageTaker11;

	public GameObject damageTaker12;

	public GameObject damageTaker13;

	public GameObject damageTaker14;

	public GameObject damageTaker15;

	public GameObject damageTaker16;

	public GameObject damageTaker17;

	public GameObject damageTaker18;

	public GameObject damageTaker19;

	public GameObject damageTaker20;

	public GameObject damageTaker21;

	public GameObject damageTaker22;

	public GameObject damageTaker23;

	public GameObject damageTaker24;

	public GameObject damageTaker25;

	public GameObject damageTaker26;

	public GameObject damageTaker27;

	public GameObject damageTaker28;

	public GameObject damageTaker29;

	public GameObject damageTaker30;

	public GameObject damageTaker31;

	public GameObject damageTaker32;

	public GameObject damageTaker33;

	public GameObject damageTaker34;

	public GameObject damageTaker35;

	public GameObject damageTaker36;

	public GameObject damageTaker37;

	public GameObject damageTaker38;

	public GameObject damageTaker39;

	public GameObject damageTaker40;

	public GameObject damageTaker41;

	public GameObject damageTaker42;

	public GameObject damageTaker43;

	public GameObject damageTaker44;

	public GameObject damageTaker45;

	public GameObject damageTaker46;

	public GameObject damageTaker47;

	public GameObject damageTaker48;

	public GameObject damageTaker49;

	public GameObject damageTaker50;

	public GameObject damageTaker51;

	public GameObject damageTaker52;

	public GameObject damageTaker53;

	public GameObject damageTaker54;

	public GameObject damageTaker55;

	public GameObject damageTaker56;

	public GameObject damageTaker57;
}
