/*
 * A decorative attachment with no per-frame behaviour, a damage multiplier of 1 and zero price.
 * Activation destroys delCollider, and deactivation removes only this component, so the model
 * stays in place.
 */
using System;
using UnityEngine;

public class AttachableDecor : IAttachedWeapon
{
    protected override void process()
    {
    }

    public override float getDamageMultiplier()
    {
        return 1f;
    }

    protected override void activateExtra()
    {
        UnityEngine.Object.Destroy(this.delCollider);
    }

    public override void deactivate(bool detach)
    {
        UnityEngine.Object.Destroy(this);
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 0f;
    }

    public GameObject delCollider;
}
