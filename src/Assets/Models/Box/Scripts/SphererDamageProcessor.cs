/*
 * On death, removes the five damage-taker objects and the sphere's hinge joint, then one second
 * later sets both rigid bodies' masses to 1. Default starting health is 500, and the start and
 * per-damage hooks do nothing here.
 */
using UnityEngine;

public class SphererDamageProcessor : IDamageTakerProcessor {

	public SphererRigidBodyControl rigidBodyControl;
	
	public HingeJoint sphereJoint;

	public GameObject damageTaker1;

	public GameObject damageTaker2;

	public GameObject damageTaker3;

	public GameObject damageTaker4;
	
	public GameObject damageTaker5;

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

		GameObject.Destroy(sphereJoint);
		
		this.StartCoroutine(this.changeMass(1));
	}

	private System.Collections.IEnumerator changeMass(float waitTime) {
		// Runs one second after death because processDeathExtra passes 1; the mass of 1 replaces
		// the scale-cubed mass set at start.
		yield return new WaitForSeconds(waitTime);

		this.rigidBodyControl.body.mass = 1;		
		this.rigidBodyControl.sphere.mass = 1;
	}
}
