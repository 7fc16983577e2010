/*
 * Tracks an animal's rigidbodies and the weapons mounted on them. For each weapon it keeps a
 * record of prefab, scale, multiplier, local pose and parent body index, so a weapon can be
 * rebuilt from its record. init computes mass and fills the body map through subclass hooks.
 * Weapons are created through the prefab manager, so setPrefabManager must be called before any
 * attach. Activation and deactivation walk the weapons in insertion order.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

public abstract class IAnimalRigidBodyControl : MonoBehaviour
{
    protected RigidBodyMap rigidBodies = new RigidBodyMap();
    public Rigidbody rigidBodyForExplosionForce;
    /// <summary>
    /// Ordered map from weapon script to its AttachedWeaponInfo. It keeps attach order and allows
    /// lookup by weapon.
    /// </summary>
    protected OrderedDictionary attachedWeapons = new OrderedDictionary();
    public IAnimal animalScript;
    protected PrefabsManager prefabsManager;

    public abstract float getPreviousTotalMass();

    public abstract float getTotalMass();

    public abstract void computeTotalMass();

    public abstract void initRigidBodiesMap();

    public void init()
    {
        // Mass is computed before the map is filled.
        computeTotalMass();
        initRigidBodiesMap();
    }

    /// <summary>
    /// World-space overload. If the parent body is not in the map, nothing is created. The stored
    /// pose is read back as local values after parenting.
    /// </summary>
    public void attachWeapon(int weaponPrefabIndex, float scale, float damageMultiplier, Vector3 position,
        Quaternion rotation, Rigidbody parentRigidBody)
    {
        if (rigidBodies.containsRigidBody(parentRigidBody))
        {
            var weapon = prefabsManager.createUnit(weaponPrefabIndex, position, rotation, scale);
            weapon.transform.parent = parentRigidBody.transform;

            var weaponScript = weapon.GetComponent<IAttachedWeapon>();
            weaponScript.setAnimalScript(animalScript);
            weaponScript.setParentRigidBody(parentRigidBody);
            weaponScript.setDamageMultiplier(damageMultiplier);
            weaponScript.earlyInit();

            // OrderedDictionary.Add throws if the same weapon script is already a key.
            attachedWeapons.Add(weaponScript, new AttachedWeaponInfo(weaponPrefabIndex, scale, damageMultiplier,
                weapon.transform.localPosition, weapon.transform.localRotation, rigidBodies.getIndex(parentRigidBody)));
        }
    }

    /// <summary>
    /// Index-based overload, used to rebuild from stored records. It does not check the index, so
    /// the body map must already hold that entry.
    /// </summary>
    public void attachWeapon(int weaponPrefabIndex, float scale, float damageMultiplier, Vector3 localPosition,
        Quaternion localRotation, int parentRigidBodyIndex)
    {
        var weapon = prefabsManager.createUnit(weaponPrefabIndex, Vector3.zero, new Quaternion(), scale);
        weapon.transform.parent = rigidBodies.getRigidBody(parentRigidBodyIndex).transform;
        // The local pose is set after parenting, so it is taken relative to the parent body.
        weapon.transform.localPosition = localPosition;
        weapon.transform.localRotation = localRotation;

        var weaponScript = weapon.GetComponent<IAttachedWeapon>();
        weaponScript.setAnimalScript(animalScript);
        weaponScript.setParentRigidBody(rigidBodies.getRigidBody(parentRigidBodyIndex));
        weaponScript.setDamageMultiplier(damageMultiplier);
        weaponScript.earlyInit();

        attachedWeapons.Add(weaponScript, new AttachedWeaponInfo(weaponPrefabIndex, scale, damageMultiplier,
            localPosition, localRotation, parentRigidBodyIndex));
    }

    public void attachWeapon(AttachedWeaponInfo weapon)
    {
        attachWeapon(weapon.WeaponPrefabIndex, weapon.Scale, weapon.DamageMultiplier,
            weapon.LocalPosition, weapon.LocalRotation, weapon.ParentRigidBodyIndex);
    }

    /// <summary>
    /// Removing a weapon that is not a key does nothing.
    /// </summary>
    public void removeWeapon(IAttachedWeapon weapon)
    {
        attachedWeapons.Remove(weapon);
    }

    public void replaceWeapon(IAttachedWeapon weapon, AttachedWeaponInfo weaponInfo)
    {
        // The indexer replaces the record for an existing key, or appends one if the key is
        // absent.
        attachedWeapons[weapon] = weaponInfo;
    }

    public void activateAttachedWeapons()
    {
        foreach (IAttachedWeapon w in attachedWeapons.Keys)
        {
            // Entries whose weapon or transform compares null are skipped, so the loop does not
            // throw on them.
            if (w != null && w.transform != null)
            {
                w.activate();
            }
        }
    }

    public void deactivateAttachedWeapons(bool detach)
    {
        foreach (IAttachedWeapon w in attachedWeapons.Keys)
        {
            if (w != null && w.transform != null)
            {
                // The flag is passed through unchanged. processDeath supplies it from the main
                // script's detach-on-death setting.
                w.deactivate(detach);
            }
        }
    }

    public void addRigidBody(Rigidbody rigidBody)
    {
        rigidBodies.add(rigidBody);
    }

    public IAnimal getAnimalScript()
    {
        return animalScript;
    }

    public void setPrefabManager(PrefabsManager prefabsManager)
    {
        this.prefabsManager = prefabsManager;
    }

    /// <summary>
    /// Returns the live map, not a copy, so callers' changes affect this component.
    /// </summary>
    public OrderedDictionary getAttachedWeapons()
    {
        return attachedWeapons;
    }
}
