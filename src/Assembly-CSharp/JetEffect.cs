/*
 * Pushes and damages whatever a jet's trigger collider touches, rebuilding its contact lists in a
 * repeating cycle. FixedUpdate clears the lists with the collider off, then turns the collider
 * back on so OnTriggerEnter reports everything now overlapping, and keeps it on for 0.1 seconds
 * before starting over. On every step, the collected bodies get a forward force and enemy animals
 * take damage at a steady rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JetEffect : MonoBehaviour
{
    private void Start()
    {
        this.scale2D = base.transform.lossyScale.x * base.transform.lossyScale.x;
    }

    private void OnEnable()
    {
        this.state = 1;
    }

    private void OnDisable()
    {
        this.jetCollider.enabled = false;
    }

    private void FixedUpdate()
    {
        // Turning the collider off and on again across two steps is what makes OnTriggerEnter fire
        // again for objects that stayed inside.
        if (this.state == 1)
        {
            this.rigidBodies = new List<Rigidbody>();
            this.animals = new List<IAnimal>();
            this.jetCollider.enabled = false;
            this.state = 2;
        }
        else if (this.state == 2)
        {
            this.jetCollider.enabled = true;
            this.timeInState = 0f;
            this.state = 3;
        }
        else if (this.state == 3)
        {
            this.timeInState += Time.deltaTime;
            if (this.timeInState > 0.1f)
            {
                this.state = 1;
            }
        }

        foreach (Rigidbody rigidbody in this.rigidBodies)
        {
            // The force scales with scale2D and stops once a body moves at 30 units per second
            // along the jet's forward axis.
            if (base.transform.InverseTransformDirection(rigidbody.velocity).z < 30f)
            {
                rigidbody.AddForce(base.transform.forward * this.force * this.scale2D);
            }
        }

        foreach (IAnimal animal in this.animals)
        {
            // Damage is a rate, damage × multiplier × step time; for example, 50 × 1 × 0.02 gives
            // 1 per step. The team check skips allies and the jet's own animal.
            if (animal.getTeam() != this.weaponScript.getAnimalScript().getTeam())
            {
                animal.damageProcessorScript.processDamage(this.damage * this.weaponScript.getDamageMultiplier() * Time.deltaTime, Util.rand(0, 10000), this.weaponScript.getAnimalScript());
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Rigidbody rigidBody = Util.getRigidBody(other.transform);
        IAnimal animalScript = Util.getAnimalScript(other.transform);
        // A body is taken only if it isn't part of the firing animal and its animal isn't listed
        // yet. Because the animal is added just below, only the first body hit from each animal is
        // pushed per cycle, while bodies with no animal are always taken.
        if (rigidBody != null && !this.rigidBodies.Contains(rigidBody) && !rigidBody.transform.IsChildOf(this.weaponScript.getAnimalScript().transform) && !this.animals.Contains(animalScript))
        {
            this.rigidBodies.Add(rigidBody);
        }

        if (animalScript != null && !this.animals.Contains(animalScript))
        {
            this.animals.Add(animalScript);
        }
    }

    public float force;

    public float damage;

    public Collider jetCollider;

    public IAttachedWeapon weaponScript;

    private List<Rigidbody> rigidBodies = new List<Rigidbody>();

    private List<IAnimal> animals = new List<IAnimal>();

    private int state = 1;

    private float scale2D;

    private float timeInState;
}
