/*
 * A cosmetic hat held to its parent body by a joint, with a damage multiplier of 1 and no price.
 * On deactivation with detach, the joint is removed and the hat's bone is moved under controlBone,
 * which gains a MiscWeapon and a tiny sphere collider.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class SantaHat : IAttachedWeapon
{
    private void Start()
    {
        this.joint.connectedBody = this.parentRigidBody;
    }

    protected override void process()
    {
    }

    public override float getDamageMultiplier()
    {
        return 1f;
    }

    protected override void activateExtra()
    {
    }

    public override void deactivate(bool detach)
    {
        // Destroy is deferred to the end of the frame, so the detach steps below still run.
        UnityEngine.Object.Destroy(this);
        if (detach)
        {
            UnityEngine.Object.Destroy(this.joint);
            this.bone.parent = this.controlBone;
            this.controlBone.gameObject.AddComponent<MiscWeapon>();
            this.controlBone.gameObject.AddComponent<SphereCollider>().radius = 0.01f;
        }
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 0f;
    }

    public Transform bone;

    public Transform controlBone;

    public ConfigurableJoint joint;
}
