using UnityEngine;

/// <summary>
/// Base for weapons fixed to an animal. process runs each physics step, but only after activate has
/// been called.
/// </summary>
public abstract class IAttachedWeapon : MonoBehaviour
{
    protected bool activated = false;
    protected float damageMultiplier;
    protected Rigidbody parentRigidBody;
    // animal is the script which is attached to the main body of the "weaponized animal prefab"
    protected IAnimal animalScript;
    protected EnemySearcher animEnemySearcher;

    /// <summary>
    /// Called from FixedUpdate, so forces applied here act at the physics rate.
    /// </summary>
    protected abstract void process();
    protected abstract void activateExtra();
    //takeoff is te inverse of activateExtra
    protected abstract void deactivateExtra();
    //returns the price of a weapon. The animal pays for each weapon that is attached to him
    public abstract float getPrice();

    //needed forces are applied in this function
    private void FixedUpdate()
    {
        if (activated)
        {
            process();
        }
    }

    public void setDamageMultiplier(float damageMultiplier)
    {
        this.damageMultiplier = damageMultiplier;
    }

    public void setParentRigidBody(Rigidbody parentRigidBody)
    {
        this.parentRigidBody = parentRigidBody;
    }

    //you need to set the animal script so that the weapon can access its components
    public void setAnimalScript(IAnimal animalScript_)
    {
        // Must be set before this component is destroyed, because onDestroyImp reads animalScript.
        animalScript = animalScript_;
        // The enemy searcher is cached now, so a later change on the animal is not seen here.
        animEnemySearcher = animalScript_.enemySearcher;
    }

    public virtual float getDamageMultiplier()
    {
        return damageMultiplier;
    }

    public IAnimal getAnimalScript()
    {
        return animalScript;
    }

    //initializations which shouldn't change during processes which are attaching/dettacing the weapon
    public virtual void earlyInit()
    {

    }

    public virtual void activate()
    {
        activated = true;
        activateExtra();
    }

    //After weapon is deactivated it's destroyed, so all of deactivation logic should go into this function.
    // if detach flag is on, the weapon gets its own body
    public virtual void deactivate(bool detach)
    {
        // Only this component is destroyed. With detach, the GameObject stays under the animal's
        // transform as a loose 1 kg body with a MiscWeapon and a 0.01 radius sphere collider.
        deactivateExtra();

        if (detach)
        {
            transform.parent = animalScript.transform;
            Rigidbody rigidBody = gameObject.AddComponent<Rigidbody>() as Rigidbody;
            rigidBody.mass = 1;
            rigidBody.angularDrag = 0.05f;
            gameObject.AddComponent<MiscWeapon>();
            SphereCollider weapCollider = gameObject.AddComponent<SphereCollider>() as SphereCollider;
            weapCollider.radius = 0.01f;
        }

        // Destroy triggers OnDestroy, which removes this weapon from the animal's rigid-body
        // control.
        Destroy(this);
    }

    protected void OnDestroy()
    {
        onDestroyImp();
    }

    /// <summary>
    /// Overrides replace the removal from rigidBodyControlScript unless they call the base.
    /// </summary>
    protected virtual void onDestroyImp() {
        animalScript.rigidBodyControlScript.removeWeapon(this);
    }
}
