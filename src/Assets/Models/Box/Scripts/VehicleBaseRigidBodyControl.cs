/*
 * Sums the masses of the body and its four wheels and registers the same five rigid bodies in the
 * rigid-body map, body first.
 */
using UnityEngine;

public class VehicleBaseRigidBodyControl : IAnimalRigidBodyControl {
	
	public Rigidbody body;
	
	public Rigidbody wheel1;
	
	public Rigidbody wheel2;
	
	public Rigidbody wheel3;
	
	public Rigidbody wheel4;

	private float previousMass;
	
	private float totalMass;

	public override float getPreviousTotalMass () {
		return this.previousMass;
	}
	
	public override float getTotalMass () {
		return this.totalMass;
	}

	public override void computeTotalMass () {
		// Saving the old total first keeps the last two sums: if this runs again after the death
		// reset sets every mass to 1, total becomes 5 and previous holds the scaled total.
		this.previousMass = this.totalMass;
		this.totalMass = 0f;
		this.totalMass += this.body.mass;
		this.totalMass += this.wheel1.mass;
		this.totalMass += this.wheel2.mass;
		this.totalMass += this.wheel3.mass;
		this.totalMass += this.wheel4.mass;
	}

	public override void initRigidBodiesMap () {
		this.rigidBodies = new RigidBodyMap();
		this.rigidBodies.add(this.body);
		this.rigidBodies.add(this.wheel1);
		this.rigidBodies.add(this.wheel2);
		this.rigidBodies.add(this.wheel3);
		this.rigidBodies.add(this.wheel4);
	}
}
