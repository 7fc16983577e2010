/*
 * On death, destroys the fourteen damage-taker objects and the wheel's hinge joint, then one
 * second later sets the body and wheel masses to 1. Default starting health is 500, and the start
 * and per-damage hooks are empty.
 */
using UnityEngine;

public class WheelerDamageProcessor : IDamageTakerProcessor {

	public WheelerRigidBodyControl rigidBodyControl;

	public HingeJoint wheelJoint;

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

	public override void startExtraProcessing() {
	}

	public override void processDamageExtraExtra(float damage) {
	}

	public override float getDefaultInitHealth() {
		return 500f;
	}

	public override void processDeathExtra () {
		GameObject.Destroy(damageTaker1);
		GameObject.Destroy(damageTaker2);
		GameObject.Destroy(damageTaker3);
		GameObject.Destroy(damageTaker4);
		GameObject.Destroy(damageTaker5);
		GameObject.Destroy(damageTaker6);
		GameObject.Destroy(damageTaker7);
		GameObject.Destroy(damageTaker8);
		GameObject.Destroy(damageTaker9);
		GameObject.Destroy(damageTaker10);
		GameObject.Destroy(damageTaker11);
		GameObject.Destroy(damageTaker12);
		GameObject.Destroy(damageTaker13);
		GameObject.Destroy(damageTaker14);
		
		// Only the joint component is removed, so the wheel keeps its rigid body but is no longer
		// held to the body.
		GameObject.Destroy(wheelJoint);

		this.StartCoroutine(this.changeMass(1));
	}

	private System.Collections.IEnumerator changeMass(float waitTime) {
		// WaitForSeconds uses scaled time, so a paused game with timeScale 0 holds back the mass
		// reset.
		yield return new WaitForSeconds(waitTime);

		this.rigidBodyControl.body.mass = 1;
		this.rigidBodyControl.wheel.mass = 1;
	}
}
