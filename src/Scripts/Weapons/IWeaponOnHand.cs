/*
 * Base for a weapon held by the arm: it stores the owning animal, the hand's rigid body and the
 * hit damage, and initExtra is a hook for setup after those are set. The spear variant uses
 * hitDamage as its piercer's damage per second and switches the piercer on.
 */
using UnityEngine;

public class IWeaponOnHand : MonoBehaviour
{
    public IAnimal animalScript;
    public Rigidbody rigBody;
    public float hitDamage;

    public void setAnimal(IAnimal animalScript)
    {
        this.animalScript = animalScript;
    }

    public void setRigidBody(Rigidbody rigBody)
    {
        this.rigBody = rigBody;
    }

    public virtual void initExtra()
    {

    }
}

public class SpearOnHand : IWeaponOnHand
{
    public ClawHook piercer;
    public BloodSplash bloodScript;
    public override void initExtra()
    {
        piercer.animalScriptObject = animalScript.gameObject;
        piercer.damagePerSecond = hitDamage;
        piercer.gameObject.SetActive(true);
        bloodScript.animal = animalScript.transform; 
    }

}
