/*
 * Drives a two-body creature, a body plus a sphere, through the BaseAnimal activity modes. idle,
 * walk and run only set activityMode, and the matching process methods apply balancing, turning
 * and run forces. On start it cubes the props scale and multiplies both masses by it. Every force
 * constant is multiplied by the same cubic factor, so forces grow with the heavier bodies, while
 * the last run-force argument scales only linearly.
 */
using UnityEngine;

public class Spherer : BaseAnimal {

	public SphererRigidBodyControl rigidBodyControl;
	
	private float scale3D;

	protected override void extraStartProcessing () {
		this.setAI();
		
		// Cube of the scale, since mass grows with volume: scale 2 gives 2*2*2 = 8, so a 1 kg
		// sphere becomes 8 kg.
		scale3D = getPropsOverride().getScale() * getPropsOverride().getScale() * getPropsOverride().getScale();
		
		this.rigidBodyControl.body.mass = this.rigidBodyControl.body.mass * scale3D;
		this.rigidBodyControl.sphere.mass = this.rigidBodyControl.sphere.mass * scale3D;
	}

	protected override void turnOnAIExtra () {
		// Clearing isKinematic on both bodies makes them respond to forces and gravity from this
		// point.
		this.rigidBodyControl.body.isKinematic = false;
		this.rigidBodyControl.sphere.isKinematic = false;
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
		this.balancing(2500f * scale3D, 2500f * scale3D, 7, 7);
	}

	protected override void processWalking () {
		this.balancing(2500f * scale3D, 2500f * scale3D, 7, 7);
		this.direction(300f * scale3D, 4);
		this.applyRunForces(400f * scale3D, 200f * scale3D, 3f * this.getPropsOverride().getScale());
	}

	protected override void processRunning () {
		this.balancing(2500f * scale3D, 2500f * scale3D, 10, 10);
		this.direction(600f * scale3D, 8);
		// Running doubles the walking turn force and run forces and raises the speed argument from
		// 3 to 6.5 times the scale.
		this.applyRunForces(800f * scale3D, 400f * scale3D, 6.5f * this.getPropsOverride().getScale());
	}

	protected override void processAttacking () {
	}
}
