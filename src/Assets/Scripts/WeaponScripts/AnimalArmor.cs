/*
 * Attached armor with neutral stats: a 1x damage multiplier, zero price and no per-frame work.
 * When it is activated, it destroys up to three assigned GameObjects.
 */
using UnityEngine;

public class AnimalArmor : IAttachedWeapon
{
    public GameObject delCollider1;
    public GameObject delCollider2;
    public GameObject delCollider3;

    protected override void process()
    {
    }

    public override float getDamageMultiplier()
    {
        return 1f;
    }

    protected override void activateExtra()
    {
        // Each slot is optional, and unset slots are skipped.
        if (delCollider1 != null)
        {
            Destroy(delCollider1);
        }
        if (delCollider2 != null)
        {
            Destroy(delCollider2);

        }
        if (delCollider3!= null)
        {
            Destroy(delCollider3);
        }
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 0f;
    }
}
