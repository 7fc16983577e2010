/*
 * Holds the flying bug's eighteen rigidbodies, registers them in the inherited rigidBodies map and
 * tracks their summed mass. It also keeps the sum from the previous computation, so callers can
 * compare mass before and after a change, such as the dead masses the damage processor sets.
 */
using UnityEngine;

public class FlyingBugRigidBodyControl : IAnimalRigidBodyControl {

    public Rigidbody wing1AL;
    public Rigidbody wing1BL;
    public Rigidbody wing2AL;
    public Rigidbody wing2BL;
    public Rigidbody wing3AL;
    public Rigidbody wing3BL;
    public Rigidbody wing1AR;
    public Rigidbody wing1BR;
    public Rigidbody wing2AR;
    public Rigidbody wing2BR;
    public Rigidbody wing3AR;
    public Rigidbody wing3BR;
    public Rigidbody frontSpine;
    public Rigidbody back01Spine;
    public Rigidbody backSpine;
    public Rigidbody fistSpine;
    public Rigidbody neck1;
    public Rigidbody head;

    /// <summary>
    /// Both start at 0. Before the first computeTotalMass both getters return 0, and after only one
    /// call getPreviousTotalMass still returns 0.
    /// </summary>
    private float previousMass;
    private float totalMass;

    public override float getPreviousTotalMass() {
        return this.previousMass;
    }

    public override float getTotalMass() {
        return this.totalMass;
    }

    /// <summary>
    /// Moves the current total into previousMass before summing, so each call discards the older
    /// value. Two calls with no mass change in between leave both values equal. After the dead
    /// masses are set, the new sum is 4.6.
    /// </summary>
    public override void computeTotalMass() {
        this.previousMass = this.totalMass;

        this.totalMass = 0;
        this.totalMass += wing1AL.mass;
        this.totalMass += wing1BL.mass;
        this.totalMass += wing2AL.mass;
        this.totalMass += wing2BL.mass;
        this.totalMass += wing3AL.mass;
        this.totalMass += wing3BL.mass;
        this.totalMass += wing1AR.mass;
        this.totalMass += wing1BR.mass;
        this.totalMass += wing2AR.mass;
        this.totalMass += wing2BR.mass;
        this.totalMass += wing3AR.mass;
        this.totalMass += wing3BR.mass;
        this.totalMass += frontSpine.mass;
        this.totalMass += back01Spine.mass;
        this.totalMass += backSpine.mass;
        this.totalMass += fistSpine.mass;
        this.totalMass += neck1.mass;
        this.totalMass += head.mass;
    }

    /// <summary>
    /// Creates a fresh RigidBodyMap on each call, so earlier entries are dropped. It adds the same
    /// eighteen bodies in field order, frontSpine included.
    /// </summary>
    public override void initRigidBodiesMap() {
        this.rigidBodies = new RigidBodyMap();
        this.rigidBodies.add(this.wing1AL);
        this.rigidBodies.add(this.wing1BL);
        this.rigidBodies.add(this.wing2AL);
        this.rigidBodies.add(this.wing2BL);
        this.rigidBodies.add(this.wing3AL);
        this.rigidBodies.add(this.wing3BL);
        this.rigidBodies.add(this.wing1AR);
        this.rigidBodies.add(this.wing1BR);
        this.rigidBodies.add(this.wing2AR);
        this.rigidBodies.add(this.wing2BR);
        this.rigidBodies.add(this.wing3AR);
        this.rigidBodies.add(this.wing3BR);
        this.rigidBodies.add(this.frontSpine);
        this.rigidBodies.add(this.back01Spine);
        this.rigidBodies.add(this.backSpine);
        this.rigidBodies.add(this.fistSpine);
        this.rigidBodies.add(this.neck1);
        this.rigidBodies.add(this.head);
    }
}
