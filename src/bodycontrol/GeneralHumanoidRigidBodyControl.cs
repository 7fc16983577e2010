/*
 * Sums and registers the masses of up to sixteen optional humanoid body-part rigidbodies.
 * computeTotalMass and initRigidBodiesMap walk the same sixteen fields, and both skip any field
 * left null, so a rig with only some parts assigned still works. computeTotalMass keeps the
 * previous sum alongside the new one, so callers can compare two consecutive totals through the
 * two getters.
 */
using System;
using UnityEngine;

[Serializable]
public class GeneralHumanoidRigidBodyControl : IAnimalRigidBodyControl {
	public Rigidbody headRigidBody;
	public Rigidbody upperArmRRigidBody;
	public Rigidbody lowerArmRRigidBody;
	public Rigidbody palmRRigidBody;
	public Rigidbody upperArmLRigidBody;
	public Rigidbody lowerArmLRigidBody;
	public Rigidbody palmLRigidBody;
	public Rigidbody lowerSpineRigidBody;
	public Rigidbody upperSpineRigidBody;
	public Rigidbody tummyRigidBody;
	public Rigidbody tibiaRRigidBody;
	public Rigidbody fibulaRRigidBody;
	public Rigidbody footRRigidBody;
	public Rigidbody tibiaLRigidBody;
	public Rigidbody fibulaLRigidBody;
	public Rigidbody footLRigidBody;

	/// <summary>
	/// Holds the total from before the latest computeTotalMass call. Both mass fields start at 0,
	/// so after the first call this is still 0.
	/// </summary>
	private float previousMass;
	private float totalMass;
	
	public override float getPreviousTotalMass() {
		return previousMass;
	}
	
	public override float getTotalMass() {
		return totalMass;
	}
	
	/// <summary>
	/// Moves the current total into previousMass before resetting. Example: parts summing to 70
	/// give total 70 and previous 0; if a part then loses 5 mass, the next call gives total 65 and
	/// previous 70. Null fields add nothing, so with every field null the total is 0.
	/// </summary>
	public override void computeTotalMass() {
		previousMass = totalMass;
		totalMass = 0;
		if (headRigidBody != null) {
			totalMass += headRigidBody.mass;
		}
		if (upperArmRRigidBody != null) {
			totalMass += upperArmRRigidBody.mass;
		}
		if (lowerArmRRigidBody != null) {
			totalMass += lowerArmRRigidBody.mass;
		}
		if (palmRRigidBody != null) {
			totalMass += palmRRigidBody.mass;
		}
		if (upperArmLRigidBody != null) {
			totalMass += upperArmLRigidBody.mass;
		}
		if (lowerArmLRigidBody != null) {
			totalMass += lowerArmLRigidBody.mass;
		}
		if (palmLRigidBody != null) {
			totalMass += palmLRigidBody.mass;
		}
		if (lowerSpineRigidBody != null) {
			totalMass += lowerSpineRigidBody.mass;
		}
		if (upperSpineRigidBody != null) {
			totalMass += upperSpineRigidBody.mass;
		}
		if (tummyRigidBody != null) {
			totalMass += tummyRigidBody.mass;
		}
		if (tibiaRRigidBody != null) {
			totalMass += tibiaRRigidBody.mass;
		}
		if (fibulaRRigidBody != null) {
			totalMass += fibulaRRigidBody.mass;
		}
		if (footRRigidBody != null) {
			totalMass += footRRigidBody.mass;
		}
		if (tibiaLRigidBody != null) {
			totalMass += tibiaLRigidBody.mass;
		}
		if (fibulaLRigidBody != null) {
			totalMass += fibulaLRigidBody.mass;
		}
		if (footLRigidBody != null) {
			totalMass += footLRigidBody.mass;
		}
	}
	
	/// <summary>
	/// Assigns a new map to the inherited rigidBodies field on each call rather than adding to the
	/// old one. Non-null parts go in as head, right arm, left arm, both spine parts and tummy,
	/// right leg, then left leg.
	/// </summary>
	public override void initRigidBodiesMap() {
		rigidBodies = new RigidBodyMap();
		if (headRigidBody != null) {
			rigidBodies.add(headRigidBody);
		}
		if (upperArmRRigidBody != null) {
			rigidBodies.add(upperArmRRigidBody);
		}
		if (lowerArmRRigidBody != null) {
			rigidBodies.add(lowerArmRRigidBody);
		}
		if (palmRRigidBody != null) {
			rigidBodies.add(palmRRigidBody);
		}
		if (upperArmLRigidBody != null) {
			rigidBodies.add(upperArmLRigidBody);
		}
		if (lowerArmLRigidBody != null) {
			rigidBodies.add(lowerArmLRigidBody);
		}
		if (palmLRigidBody != null) {
			rigidBodies.add(palmLRigidBody);
		}
		if (lowerSpineRigidBody != null) {
			rigidBodies.add(lowerSpineRigidBody);
		}
		if (upperSpineRigidBody != null) {
			rigidBodies.add(upperSpineRigidBody);
		}
		if (tummyRigidBody != null) {
			rigidBodies.add(tummyRigidBody);
		}
		if (tibiaRRigidBody != null) {
			rigidBodies.add(tibiaRRigidBody);
		}
		if (fibulaRRigidBody != null) {
			rigidBodies.add(fibulaRRigidBody);
		}
		if (footRRigidBody != null) {
			rigidBodies.add(footRRigidBody);
		}
		if (tibiaLRigidBody != null) {
			rigidBodies.add(tibiaLRigidBody);
		}
		if (fibulaLRigidBody != null) {
			rigidBodies.add(fibulaLRigidBody);
		}
		if (footLRigidBody != null) {
			rigidBodies.add(footLRigidBody);
		}
	}
}
