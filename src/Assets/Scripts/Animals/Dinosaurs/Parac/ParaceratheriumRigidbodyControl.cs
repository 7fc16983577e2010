/*
 * Holds the eighteen Rigidbody parts of a Paraceratherium, assigned in the Unity inspector, and
 * reports their combined mass and an id map to the base control class. computeTotalMass sums
 * whichever parts are assigned. It keeps the earlier sum so that getPreviousTotalMass can report
 * the total from before the latest recompute. initRigidBodiesMap stores each part under a fixed
 * number from 1 to 18.
 */
using UnityEngine;

public class ParaceratheriumRigidbodyControl : IAnimalRigidBodyControl
{
	//back
	public Rigidbody backTibiaL;
	public Rigidbody backFibulaL;
	public Rigidbody backFootL;
	public Rigidbody backTibiaR;
	public Rigidbody backFibulaR;
	public Rigidbody backFootR;
	public Rigidbody backSpine;
	//front
	public Rigidbody frontSpine;
	public Rigidbody frontTibiaL;
	public Rigidbody frontFibulaL;
	public Rigidbody frontFootL;
	public Rigidbody frontTibiaR;
	public Rigidbody frontFibulaR;
	public Rigidbody frontFootR;
	//head
	public Rigidbody neck1;
	public Rigidbody neck2;
	public Rigidbody neck3;
	public Rigidbody head;

	/// <summary>
	/// Both totals start at zero, so after the first computeTotalMass call the previous total reads
	/// 0.
	/// </summary>
	float previousMass;
	float totalMass;
	public override float getPreviousTotalMass ()
	{
		return previousMass;
	}
	
	public override float getTotalMass()
	{
		return totalMass;
	}

	public override void computeTotalMass()
	{
		// The old total is saved before the reset, so two calls with unchanged masses make both
		// getters return the same value.
		previousMass = totalMass;
		totalMass = 0;
		
		// Unassigned parts are skipped. With every part at mass 10 and the head unset, the total
		// is 170.
		if(backTibiaL != null) totalMass += backTibiaL.mass;
		if(backFibulaL != null) totalMass += backFibulaL.mass;
		if(backFootL != null) totalMass += backFootL.mass;
				
		if(backTibiaR != null) totalMass += backTibiaR.mass;
		if(backFibulaR != null) totalMass += backFibulaR.mass;
		if(backFootR != null) totalMass += backFootR.mass;
		
		if(backSpine != null) totalMass += backSpine.mass;
		if(frontSpine != null) totalMass += frontSpine.mass;

		if(frontTibiaL != null) totalMass += frontTibiaL.mass;
		if(frontFibulaL != null) totalMass += frontFibulaL.mass;
		if(frontFootL != null) totalMass += frontFootL.mass;
				
		if(frontTibiaR != null) totalMass += frontTibiaR.mass;
		if(frontFibulaR != null) totalMass += frontFibulaR.mass;
		if(frontFootR != null) totalMass += frontFootR.mass;
		
		if(neck1 != null) totalMass += neck1.mass;
		if(neck2 != null) totalMass += neck2.mass;
		if(neck3 != null) totalMass += neck3.mass;
		if(head != null) totalMass += head.mass;

	}


	public override void initRigidBodiesMap(){
		rigidBodies = new RigidBodyMap();
		// Ids follow the field order, from back limbs through the spine to the head. Unlike
		// computeTotalMass, this passes parts without null checks.
		rigidBodies.add(backTibiaL, 1); 
		rigidBodies.add(backFibulaL, 2);
		rigidBodies.add(backFootL, 3);
		rigidBodies.add(backTibiaR, 4);
		rigidBodies.add(backFibulaR, 5);
		rigidBodies.add(backFootR, 6);
		rigidBodies.add(backSpine, 7);
		rigidBodies.add(frontSpine, 8);
		rigidBodies.add(frontTibiaL, 9);
		rigidBodies.add(frontFibulaL, 10);
		rigidBodies.add(frontFootL, 11);
		rigidBodies.add(frontTibiaR, 12);
		rigidBodies.add(frontFibulaR, 13);
		rigidBodies.add(frontFootR, 14);
		rigidBodies.add(neck1, 15);
		rigidBodies.add(neck2, 16);
		rigidBodies.add(neck3, 17);
		rigidBodies.add(head, 18);
	}
}
