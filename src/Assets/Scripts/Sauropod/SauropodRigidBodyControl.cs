/*
 * Keeps references to the sauropod's 27 body-part rigidbodies, sums their masses on request and
 * registers them in a RigidBodyMap under fixed ids. computeTotalMass keeps the sum from its
 * previous call alongside the new one, so a caller can compare the two getters to see how much
 * mass the parts lost or gained between calls. Parts that are unassigned or destroyed are skipped
 * in the sum.
 */
using UnityEngine;

/**
 * This script holds the references to the different pieces of semi-structured mesh.
 */
public class SauropodRigidBodyControl : IAnimalRigidBodyControl {
    public Rigidbody tail1;
    public Rigidbody tail2;
    public Rigidbody tail3;
    public Rigidbody tail4;
    public Rigidbody tail5;
    public Rigidbody backTibiaL;
    public Rigidbody backFibulaL;
    public Rigidbody backFootL;
    public Rigidbody backTibiaR;
    public Rigidbody backFibulaR;
    public Rigidbody backFootR;
    public Rigidbody backSpine;
    public Rigidbody frontSpine;
    public Rigidbody frontTibiaL;
    public Rigidbody frontFibulaL;
    public Rigidbody frontFootL;
    public Rigidbody frontTibiaR;
    public Rigidbody frontFibulaR;
    public Rigidbody frontFootR;
    public Rigidbody neck1;
    public Rigidbody neck2;
    public Rigidbody neck3;
    public Rigidbody neck4;
    public Rigidbody neck5;
    public Rigidbody neck6;
    public Rigidbody head;
    public Rigidbody jaw;

 
    /// <summary>
    /// Both stay 0 until computeTotalMass runs; previousMass only ever holds the totalMass of the
    /// prior call.
    /// </summary>
    private float previousMass;
    private float totalMass;


    public override float getPreviousTotalMass() {
        return previousMass;
    }

    public override float getTotalMass() {
        return totalMass;
    }

    public override void computeTotalMass() {
        // Shift before recomputing: if the last sum was 100 and the jaw, mass 5, has since been
        // destroyed, this call leaves previousMass at 100 and totalMass at 95.
        previousMass = totalMass;

        totalMass = 0;
        // The null checks skip parts never assigned and, through Unity's overloaded equality,
        // parts whose object was destroyed, so removing a part lowers the sum instead of throwing.
        if (tail1 != null) {
            totalMass += tail1.mass;
        }
        if (tail2 != null) {
            totalMass += tail2.mass;
        }
        if (tail3 != null) {
            totalMass += tail3.mass;
        }
        if (tail4 != null) {
            totalMass += tail4.mass;
        }
        if (tail5 != null) {
            totalMass += tail5.mass;
        }
        if (backTibiaL != null) {
            totalMass += backTibiaL.mass;
        }
        if (backFibulaL != null) {
            totalMass += backFibulaL.mass;
        }
        if (backFootL != null) {
            totalMass += backFootL.mass;
        }
        if (backTibiaR != null) {
            totalMass += backTibiaR.mass;
        }
        if (backFibulaR != null) {
            totalMass += backFibulaR.mass;
        }
        if (backFootR != null) {
            totalMass += backFootR.mass;
        }
        if (backSpine != null) {
            totalMass += backSpine.mass;
        }
        if (frontSpine != null) {
            totalMass += frontSpine.mass;
        }
        if (frontTibiaL != null) {
            totalMass += frontTibiaL.mass;
        }
        if (frontFibulaL != null) {
            totalMass += frontFibulaL.mass;
        }
        if (frontFootL != null) {
            totalMass += frontFootL.mass;
        }
        if (frontTibiaR != null) {
            totalMass += frontTibiaR.mass;
        }
        if (frontFibulaR != null) {
            totalMass += frontFibulaR.mass;
        }
        if (frontFootR != null) {
            totalMass += frontFootR.mass;
        }
        if (neck1 != null) {
            totalMass += neck1.mass;
        }
        if (neck2 != null) {
            totalMass += neck2.mass;
        }
        if (neck3 != null) {
            totalMass += neck3.mass;
        }
        if (neck4 != null) {
            totalMass += neck4.mass;
        }
        if (neck5 != null) {
            totalMass += neck5.mass;
        }
        if (neck6 != null) {
            totalMass += neck6.mass;
        }
        if (head != null) {
            totalMass += head.mass;
        }
        if (jaw != null) {
            totalMass += jaw.mass;
        }
    }

    /// <summary>
    /// Builds a fresh map on every call, replacing any earlier one, and gives ids 1 to 27 in field
    /// order, so backSpine is 12 and jaw 27; reordering these lines changes every later id.
    /// </summary>
    public override void  initRigidBodiesMap() {
        rigidBodies = new RigidBodyMap();
        // Fields are passed as they are, so an unassigned part is still handed to add with its id.
        rigidBodies.add(tail1, 1);
		rigidBodies.add(tail2, 2);
		rigidBodies.add(tail3, 3);
		rigidBodies.add(tail4, 4);
		rigidBodies.add(tail5, 5);
		rigidBodies.add(backTibiaL, 6);
		rigidBodies.add(backFibulaL, 7);
		rigidBodies.add(backFootL, 8);
		rigidBodies.add(backTibiaR, 9);
		rigidBodies.add(backFibulaR, 10);
		rigidBodies.add(backFootR, 11);
		rigidBodies.add(backSpine, 12);
		rigidBodies.add(frontSpine, 13);
		rigidBodies.add(frontTibiaL, 14);
		rigidBodies.add(frontFibulaL, 15);
		rigidBodies.add(frontFootL, 16);
		rigidBodies.add(frontTibiaR, 17);
		rigidBodies.add(frontFibulaR, 18);
		rigidBodies.add(frontFootR, 19);
		rigidBodies.add(neck1, 20);
		rigidBodies.add(neck2, 21);
		rigidBodies.add(neck3, 22);
		rigidBodies.add(neck4, 23);
		rigidBodies.add(neck5, 24);
		rigidBodies.add(neck6, 25);
		rigidBodies.add(head, 26);
		rigidBodies.add(jaw, 27);
    }
}
