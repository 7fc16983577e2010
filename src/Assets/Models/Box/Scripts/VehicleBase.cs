/*
 * Drives a body on four wheels through the BaseAnimal activity modes. idle, walk and run only set
 * activityMode, and the matching process methods apply balancing, steering and run forces. On
 * start it multiplies all five masses by the cube of the props scale, and every force constant is
 * multiplied by the same factor; the last run-force argument scales only linearly.
 */
using UnityEngine;

public class VehicleBase : BaseAnimal {

	public VehicleBaseRigidBodyControl rigidBodyControl;
	
	private float scale3D;

	protected override void extraStartProcessing () {
		this.setAI();
		
		// Scale 1.5 gives 1.5*1.5*1.5 = 3.375, so a 10 kg wheel becomes 33.75 kg.
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
		
		this.rigidBodyControl.body.mass = this.rigidBodyControl.body.mass * scale3D;
		this.rigidBodyControl.wheel1.mass = this.rigidBodyControl.wheel1.mass * scale3D;
		this.rigidBodyControl.wheel2.mass = this.rigidBodyControl.wheel2.mass * scale3D;
		this.rigidBodyControl.wheel3.mass = this.rigidBodyControl.wheel3.mass * scale3D;
		this.rigidBodyControl.wheel4.mass = this.rigidBodyControl.wheel4.mass * scale3D;
	}

	protected override void turnOnAIExtra () {
		// All five bodies are released together; a wheel left kinematic would not be moved by
		// physics.
		this.rigidBodyControl.body.isKinematic = false;
		this.rigidBodyControl.wheel1.isKinematic = false;
		this.rigidBodyControl.wheel2.isKinematic = false;
		this.rigidBodyControl.wheel3.isKinematic = false;
		this.rigidBodyControl.wheel4.isKinematic = false;
	}

	protected override void extraFixedUpdateProcessing () {
	}

	public override void idle () {
		this.activityMode = ActivityMode.IDLE;
	}

	public override void walk () {
		this.activityMode = ActivityMode.WALK;
	}

	public override void run () {
		this.activityMode = ActivityMode.RUN;
	}

	protected override void processIdling () {
		this.balancing(4000f * scale3D, 4000f * scale3D, 10, 10);
	}

	protected override void processWalking () {
		this.balancing(4000f * scale3D, 4000f * scale3D, 10, 10);
		this.direction(5000f * scale3D, 2);
		this.applyRunForces(1500f * scale3D, 1500f * scale3D, 4.5f * getPropsOverride().getScale());
	}

	protected override void processRunning () {
		this.balancing(4000f * scale3D, 4000f * scale3D, 10, 10);
		// Running nearly doubles the turning force (5000 to 9000) and the run forces (1500 to
		// 2500), and raises the speed argument from 4.5 to 12 times the scale.
		this.direction(9000f * scale3D, 4);
		this.applyRunForces(2500f * scale3D, 2500f * scale3D, 12f * this.getPropsOverride().getScale());
	}

	protected override void processAttacking () {
	}
}
