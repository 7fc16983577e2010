/*
 * Handles the four-wheeled vehicle's death. It destroys the thirty-five damage-taker objects and
 * the four wheel hinge joints. It then starts a coroutine that, one second later, sets the body
 * and every wheel to mass 1. Starting health defaults to 750, above the 500 used by the
 * single-wheel and sphere variants in this document. The start and per-damage hooks do nothing
 * here.
 */
using UnityEngine;

public class VehicleBaseDamageProcessor : IDamageTakerProcessor {

	public VehicleBaseRigidBodyControl rigidBodyControl;
	
	/// <summary>
	/// Hinges linking the wheels to the body; destroying them on death leaves each wheel as a
	/// separate body.
	/// </summary>
	public HingeJoint wheelJoint1;
	
	public HingeJoint wheelJoint2;
	
	public HingeJoint wheelJoint3;
	
	public HingeJoint wheelJoint4;

	/// <summary>
	/// Each damage-taker field is used only by processDeathExtra, which destroys all thirty-five.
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

	public override void startExtraProcessing() {
	}

	public override void processDamageExtraExtra(float damage) {
	}

	public override float getDefaultInitHealth() {
		return 750f;
	}

	public override void processDeathExtra () {
		// Unity defers GameObject.Destroy to the end of the frame, so these objects are still
		// present for the rest of this call.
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
		GameObject.Destroy(damageTaker15);
		GameObject.Destroy(damageTaker16);
		GameObject.Destroy(damageTaker17);
		GameObject.Destroy(damageTaker18);
		GameObject.Destroy(damageTaker19);
		GameObject.Destroy(damageTaker20);
		GameObject.Destroy(damageTaker21);
		GameObject.Destroy(damageTaker22);
		GameObject.Destroy(damageTaker23);
		GameObject.Destroy(damageTaker24);
		GameObject.Destroy(damageTaker25);
		GameObject.Destroy(damageTaker26);
		GameObject.Destroy(damageTaker27);
		GameObject.Destroy(damageTaker28);
		GameObject.Destroy(damageTaker29);
		GameObject.Destroy(damageTaker30);
		GameObject.Destroy(damageTaker31);
		GameObject.Destroy(damageTaker32);
		GameObject.Destroy(damageTaker33);
		GameObject.Destroy(damageTaker34);
		GameObject.Destroy(damageTaker35);
		
		// Destroy is called on the joint components alone, leaving the wheel GameObjects and their
		// rigid bodies in place.
		GameObject.Destroy(wheelJoint1);
		GameObject.Destroy(wheelJoint2);
		GameObject.Destroy(wheelJoint3);
		GameObject.Destroy(wheelJoint4);
		
		// The argument 1 is the delay in seconds before the masses change; the coroutine stops if
		// this component is destroyed or its GameObject deactivated first.
		this.StartCoroutine(this.changeMass(1));
	}

	private System.Collections.IEnumerator changeMass(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		// Mass 1 overwrites the scale-cubed masses set by VehicleBase, so a large wreck ends up as
		// light as a small one.
		this.rigidBodyControl.body.mass = 1;
		
		this.rigidBodyControl.wheel1.mass = 1;
		this.rigidBodyControl.wheel2.mass = 1;
		this.rigidBodyControl.wheel3.mass = 1;
		this.rigidBodyControl.wheel4.mass = 1;
	}
}
