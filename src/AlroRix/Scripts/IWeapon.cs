/*
 * Base for weapons whose Rigidbody can be frozen and released. disableWeapon clears activated and
 * makes the body kinematic without gravity; enableWeapon restores physics at once and sets
 * activated again after a short delay. Subclasses add their own steps through the Extra hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class IWeapon : MonoBehaviour
{

    protected bool activated = true;
    public int prefabIndex;
    private int team;
    private Rigidbody weaponRigidBody;
    private float scale;

    public abstract float getPrice();

    public abstract void enableWeaponExtra();
    public abstract void disableWeaponExtra();

    void OnEnable(){
        // The Rigidbody is cached on each enable and may be null, so both toggles check it.
        weaponRigidBody = this.GetComponent<Rigidbody>() as Rigidbody;
    }

    public Rigidbody getRigidBody(){
        return weaponRigidBody;
    }

    public void disableWeapon(){
        activated = false;
        if(weaponRigidBody != null){
            weaponRigidBody.useGravity = false;
            weaponRigidBody.isKinematic = true;
        }
        disableWeaponExtra();
    }

    public void enableWeapon(){
        // Physics resumes immediately, but activated only turns true 0.1 seconds later.
        StartCoroutine(activate(0.1f));
        if(weaponRigidBody != null){
            weaponRigidBody.useGravity = true;
            weaponRigidBody.isKinematic = false;
        }
        enableWeaponExtra();
    }

    public void setTeam(int team){
        this.team = team;
    }

    public int getTeam(){
        return team;
    }

    public float Scale
    {
        get
        {
            return scale;
        }

        set
        {
            scale = value;
        }
    }

    IEnumerator activate(float waitTime) {
        yield return new WaitForSeconds (waitTime);
        activated = true;
    }
}
