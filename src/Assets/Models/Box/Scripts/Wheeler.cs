/*
 * Drives a body balanced on a single wheel through the BaseAnimal activity modes. idle, walk and
 * run only set activityMode, and the process methods apply balancing, steering and run forces.
 * Start multiplies both masses by the cube of the props scale, and every force constant is
 * multiplied by the same factor, while the speed argument scales linearly.
 */
using UnityEngine;

public class Wheeler : BaseAnimal {

	public WheelerRigidBodyControl rigidBodyControl;
	
	private float scale3D;

	protected override void extraStartProcessing () {
		this.setAI();
		
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
		
		this.rigidBodyControl.body.mass = this.rigidBodyControl.body.mass * scale3D;
		this.rigidBodyControl.wheel.mass = this.rigidBodyControl.wheel.mass * scale3D;
	}

	protected override void turnOnAIExtra () {
		this.rigidBodyControl.body.isKinematic = false;
		this.rigidBodyControl.wheel.isKinematic = false;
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
		this.direction(1500f * scale3D, 4);
		this.applyRunForces(800f * scale3D, 800f * scale3D, 3.5f * getPropsOverride().getScale());
	}

	protected override void processRunning () {
		this.balancing(4000f * scale3D, 4000f * scale3D, 10, 10);
		this.direction(2000f * scale3D, 7);
		// Running raises turning from 1500 to 2000, the run forces from 800 to 1400, and the speed
		// argument from 3.5 to 7.5 times the scale.
		this.applyRunForces(1400f * scale3D, 1400f * scale3D, 7.5f * this.getPropsOverride().getScale());
	}

	protected override void processAttacking () {
	}
}
