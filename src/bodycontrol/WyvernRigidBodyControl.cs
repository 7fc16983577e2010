/*
 * Sums and registers the masses of twenty-six wyvern body-part rigidbodies: five tail segments,
 * two four-part legs, two three-part arms, two spine parts, three neck segments, head and jaw. No
 * field is checked for null, so every one must be assigned before computeTotalMass or
 * initRigidBodiesMap runs.
 */
using UnityEngine;
using System;

[Serializable]
public class WyvernRigidBodyControl : IAnimalRigidBodyControl {
	public Rigidbody tail1;
	public Rigidbody tail2;
	public Rigidbody tail3;
	public Rigidbody tail4;
	public Rigidbody tail5;
	
	public Rigidbody tibiaL;
	public Rigidbody fibulaL;
	public Rigidbody footL1;
	public Rigidbody footL2;
	
	public Rigidbody tibiaR;
	public Rigidbody fibulaR;
	public Rigidbody footR1;
	public Rigidbody footR2;

	public Rigidbody leftArm1;
	public Rigidbody leftArm2;
	public Rigidbody leftArm3;
	
	public Rigidbody rightArm1;
	public Rigidbody rightArm2;
	public Rigidbody rightArm3;
	
	public Rigidbody backSpine;
	public Rigidbody frontSpine;
	
	public Rigidbody neck1;
	public Rigidbody neck2;
	public Rigidbody neck3;
	public Rigidbody head;
	public Rigidbody jaw;

	/// <summary>
	/// Keeps the total from the previous computeTotalMass call. Both mass fields start at 0.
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
	/// Moves the last total into previousMass, then adds all twenty-six masses. An unassigned field
	/// stops it partway, with previousMass already overwritten and totalMass holding only a partial
	/// sum.
	/// </summary>
	public override void computeTotalMass() {
		previousMass = totalMass;
		totalMass = 0;
		totalMass += tail1.mass;
		totalMass += tail2.mass;
		totalMass += tail3.mass;
		totalMass += tail4.mass;
		totalMass += tail5.mass;
		totalMass += tibiaR.mass;
		totalMass += fibulaR.mass;
		totalMass += footR1.mass;
		totalMass += footR2.mass;
		totalMass += tibiaL.mass;
		totalMass += fibulaL.mass;
		totalMass += footL1.mass;
		totalMass += footL2.mass;
		totalMass += backSpine.mass;
		totalMass += frontSpine.mass;
		totalMass += leftArm1.mass;
		totalMass += leftArm2.mass;
		totalMass += leftArm3.mass;
		totalMass += rightArm1.mass;
		totalMass += rightArm2.mass;
		totalMass += rightArm3.mass;
		totalMass += neck1.mass;
		totalMass += neck2.mass;
		totalMass += neck3.mass;
		totalMass += head.mass;
		totalMass += jaw.mass;
	}
	
	/// <summary>
	/// Assigns a new map to the inherited rigidBodies field and adds the parts in tail, left leg,
	/// right leg, left arm, right arm, spine, neck, head, jaw order. The sum above visits the right
	/// leg first, which makes no difference to a total.
	/// </summary>
	public override void initRigidBodiesMap() {
		rigidBodies = new RigidBodyMap();
		rigidBodies.add(tail1);
		rigidBodies.add(tail2);
		rigidBodies.add(tail3);
		rigidBodies.add(tail4);
		rigidBodies.add(tail5);
		rigidBodies.add(tibiaL);
		rigidBodies.add(fibulaL);
		rigidBodies.add(footL1);
		rigidBodies.add(footL2);
		rigidBodies.add(tibiaR);
		rigidBodies.add(fibulaR);
		rigidBodies.add(footR1);
		rigidBodies.add(footR2);
		rigidBodies.add(leftArm1);
		rigidBodies.add(leftArm2);
		rigidBodies.add(leftArm3);
		rigidBodies.add(rightArm1);
		rigidBodies.add(rightArm2);
		rigidBodies.add(rightArm3);
		rigidBodies.add(backSpine);
		rigidBodies.add(frontSpine);
		rigidBodies.add(neck1);
		rigidBodies.add(neck2);
		rigidBodies.add(neck3);
		rigidBodies.add(head);
		rigidBodies.add(jaw);
	}
}
