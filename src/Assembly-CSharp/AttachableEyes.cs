/*
 * Turns an eye toward the nearest enemy. Each process call aims eyeRef from eyeInit at the enemy's
 * midpoint, or resets eyeRef to a fixed local pose when there is no enemy, and then eases the eye
 * toward eyeRef. Activation links the eye's damage taker to the animal, and deactivation removes
 * that taker and this component.
 */
using System;
using UnityEngine;

public class AttachableEyes : IAttachedWeapon
{
    protected override void process()
    {
        Vector3 forward;
        if (this.animalScript.enemySearcher.getClosestEnemy() != null)
        {
            // RotateTowards with a 1-radian limit lets the aim swing at most about 57 degrees away
            // from eyeInit's forward.
            forward = Vector3.RotateTowards(this.eyeInit.forward, this.animalScript.enemySearcher.getClosestEnemyMidPointPosition() - this.eyeInit.position, 1f, 0f);
            this.eyeRef.rotation = Quaternion.LookRotation(forward);
        }
        else
        {
            this.eyeRef.localEulerAngles = new Vector3(-90f, 0f, 0f);
        }

        // The eye follows eyeRef at up to 3 radians per second, so the visible eye lags behind the
        // instant aim.
        forward = Vector3.RotateTowards(this.eye.forward, this.eyeRef.forward, 3f * Time.deltaTime, 0f);
        this.eye.rotation = Quaternion.LookRotation(forward);
    }

    public override float getDamageMultiplier()
    {
        return 1f;
    }

    protected override void activateExtra()
    {
        this.damageTaker.damageProcessorObject = this.animalScript.damageProcessorScript.gameObject;
        this.damageTaker.gameObject.SetActive(true);
        UnityEngine.Object.Destroy(this.delRef);
    }

    public override void deactivate(bool detach)
    {
        UnityEngine.Object.Destroy(this.damageTaker.gameObject);
        UnityEngine.Object.Destroy(this);
    }

    protected override void deactivateExtra()
    {
    }

    public override float getPrice()
    {
        return 0f;
    }

    public Transform eyeInit;

    public Transform eyeRef;

    public Transform eye;

    public GameObject delRef;

    public DamageTaker damageTaker;
}
