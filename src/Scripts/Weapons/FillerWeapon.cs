/*
 * Placeholder weapons that fill a slot without acting: every override in the base filler is empty
 * and its price is 0. The numbered subclasses differ only in how many dummy rigid bodies, from one
 * up to seven, they hand to the animal's rigid body control in earlyInit.
 */
using UnityEngine;

public class FillerWeapon : IAttachedWeapon
{
    /// <summary>
    /// Overrides activate itself rather than only activateExtra, so whatever the base activate does
    /// is skipped for fillers unless a subclass calls it.
    /// </summary>
    public override void activate()
    {

    }

    public override void deactivate(bool detach)
    {

    }

    protected override void process()
    {

    }

    protected override void activateExtra()
    {

    }

    protected override void deactivateExtra()
    {

    }

    public override float getPrice()
    {
        return 0;
    }
}

/// <summary>
/// Registers one dummy body. Each higher-numbered class follows the same pattern, adding one more
/// field and one more addRigidBody call.
/// </summary>
public class FillerWeapon1 : FillerWeapon
{
    public Rigidbody dummyRgb1;

    public override void earlyInit()
    {
        // Every dummyRgb field is passed to addRigidBody with no null check, so each one needs to
        // be assigned on the prefab.
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
    }

}

public class FillerWeapon2 : FillerWeapon
{
    public Rigidbody dummyRgb1, dummyRgb2;

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb2);
    }

}

public class FillerWeapon3 : FillerWeapon
{
    public Rigidbody dummyRgb1, dummyRgb2, dummyRgb3;

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb2);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb3);
    }

}

public class FillerWeapon4 : FillerWeapon
{
    public Rigidbody dummyRgb1, dummyRgb2, dummyRgb3, dummyRgb4;

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb2);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb3);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb4);
    }

}

public class FillerWeapon5 : FillerWeapon
{
    public Rigidbody dummyRgb1, dummyRgb2, dummyRgb3, dummyRgb4, dummyRgb5;

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb2);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb3);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb4);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb5);
    }

}

public class FillerWeapon6 : FillerWeapon
{
    public Rigidbody dummyRgb1, dummyRgb2, dummyRgb3, dummyRgb4, dummyRgb5, dummyRgb6;

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb2);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb3);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb4);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb5);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb6);
    }

}

public class FillerWeapon7 : FillerWeapon
{
    public Rigidbody dummyRgb1, dummyRgb2, dummyRgb3, dummyRgb4, dummyRgb5, dummyRgb6, dummyRgb7;

    public override void earlyInit()
    {
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb1);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb2);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb3);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb4);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb5);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb6);
        animalScript.rigidBodyControlScript.addRigidBody(dummyRgb7);
    }

}
