/*
 * Sums the body and wheel masses and registers both rigid bodies in the rigid-body map.
 */
using UnityEngine;

public class WheelerRigidBodyControl : IAnimalRigidBodyControl {
	
	public Rigidbody body;
	
	public Rigidbody wheel;

	private float previousMass;
	
	private float totalMass;

	public override float getPreviousTotalMass () {
		return this.previousMass;
	}
	
	public override float getTotalMass () {
		return this.totalMass;
	}

	public override void computeTotalMass () {
		// previousMass holds the prior call's sum: with a 4 kg body and a 1 kg wheel, the first
		// call gives total 5 and previous 0.
		this.previousMass = this.totalMass;
		this.totalMass = 0f;
		this.totalMass += this.body.mass;
		this.totalMass += this.wheel.mass;
	}

	public override void initRigidBodiesMap () {
		this.rigidBodies = new RigidBodyMap();
		this.rigidBodies.add(this.body);
		this.rigidBodies.add(this.wheel);
	}
}
