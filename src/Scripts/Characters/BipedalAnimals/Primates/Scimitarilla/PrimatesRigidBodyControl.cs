/*
 * Keeps references to the fifteen body-part rigidbodies of a primate and exposes their combined
 * mass and an id map of them. computeTotalMass sums the masses of whichever parts are assigned and
 * remembers the prior sum, so callers can compare mass before and after a change.
 * initRigidBodiesMap fills the inherited rigidBodies map with each assigned part under a fixed
 * integer id.
 */
using UnityEngine;

public class PrimatesRigidBodyControl : IAnimalRigidBodyControl {

	public Rigidbody lowerSpineRigidBody;
	public Rigidbody upperSpineRigidBody;
	public Rigidbody headRigidBody;

	public Rigidbody tibiaRRigidBody;
	public Rigidbody fibulaRRigidBody;
	public Rigidbody footRRigidBody;

	public Rigidbody tibiaLRigidBody;
	public Rigidbody fibulaLRigidBody;
	public Rigidbody footLRigidBody;

	public Rigidbody upperArmRRigidBody;
	public Rigidbody lowerArmRRigidBody;
	public Rigidbody handRRigidBody;

	public Rigidbody upperArmLRigidBody;
	public Rigidbody lowerArmLRigidBody;
	public Rigidbody handLRigidBody;

	/// <summary>
	/// Both start at 0, so until the second computeTotalMass call the previous total reads 0.
	/// </summary>
	private float previousMass = 0;
	private float totalMass = 0;
	
	public override float getPreviousTotalMass() {
		return previousMass;
	}

	public override float getTotalMass() {
		return totalMass;
	}
	
	/// <summary>
	/// Shifts the current total into previousMass before resetting, so one call per change keeps a
	/// before/after pair. For example, totals of 120 then 40 leave previous 120 and total 40.
	/// Unassigned parts add nothing.
	/// </summary>
	public override void computeTotalMass(){
		previousMass = totalMass;
		totalMass = 0;
		
		if (lowerSpineRigidBody != null) totalMass += lowerSpineRigidBody.mass;
		if (upperSpineRigidBody != null) totalMass += upperSpineRigidBody.mass;
		if (headRigidBody != null) totalMass += headRigidBody.mass;
		
		if (tibiaRRigidBody != null) totalMass += tibiaRRigidBody.mass;
		if (fibulaRRigidBody != null) totalMass += fibulaRRigidBody.mass;
		if (footRRigidBody != null) totalMass += footRRigidBody.mass;
		
		if (tibiaLRigidBody != null) totalMass += tibiaLRigidBody.mass;
		if (fibulaLRigidBody != null) totalMass += fibulaLRigidBody.mass;
		if (footLRigidBody != null) totalMass += footLRigidBody.mass;
		
		if (upperArmRRigidBody != null) totalMass += upperArmRRigidBody.mass;
		if (lowerArmRRigidBody != null) totalMass += lowerArmRRigidBody.mass;
		if (handRRigidBody != null) totalMass += handRRigidBody.mass;
		
		if (upperArmLRigidBody != null) totalMass += upperArmLRigidBody.mass;
		if (lowerArmLRigidBody != null) totalMass += lowerArmLRigidBody.mass;
		if (handLRigidBody != null) totalMass += handLRigidBody.mass;
	}

	/// <summary>
	/// Builds a fresh map on every call, dropping earlier entries. Unassigned parts get no entry,
	/// leaving their id unused. Ids run 1 to 15: the right hand is 14, and the left arm parts are
	/// 12, 13 and 15.
	/// </summary>
	public override void initRigidBodiesMap() {
		rigidBodies = new RigidBodyMap ();
		
		if (lowerSpineRigidBody != null) rigidBodies.add (lowerSpineRigidBody, 1);
		if (upperSpineRigidBody != null) rigidBodies.add (upperSpineRigidBody, 2);
		if (headRigidBody != null) rigidBodies.add (headRigidBody, 3);
		
		if (tibiaRRigidBody != null) rigidBodies.add (tibiaRRigidBody, 4);
		if (fibulaRRigidBody != null) rigidBodies.add (fibulaRRigidBody, 5);
		if (footRRigidBody != null) rigidBodies.add (footRRigidBody, 6);
		
		if (tibiaLRigidBody != null) rigidBodies.add (tibiaLRigidBody, 7);
		if (fibulaLRigidBody != null) rigidBodies.add (fibulaLRigidBody, 8);
		if (footLRigidBody != null) rigidBodies.add (footLRigidBody, 9);
		
		if (upperArmRRigidBody != null) rigidBodies.add (upperArmRRigidBody, 10);
		if (lowerArmRRigidBody != null) rigidBodies.add (lowerArmRRigidBody, 11);
		if (handRRigidBody != null) rigidBodies.add (handRRigidBody, 14);
		
		if (upperArmLRigidBody != null) rigidBodies.add (upperArmLRigidBody, 12);
		if (lowerArmLRigidBody != null) rigidBodies.add (lowerArmLRigidBody, 13);
		if (handLRigidBody != null) rigidBodies.add (handLRigidBody, 15);	
	}
}
