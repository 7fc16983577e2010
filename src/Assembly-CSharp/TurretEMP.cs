/*
 * An attached turret that, while a same-team rigidbody control is inside its trigger, sets that
 * animal's damage processor EMPTrigger to this turret. processDamage takes 0.8 of each hit from a
 * 3000-point pool and returns 0.2 while the pool lasts. After the pool is used up it returns 1 for
 * 5 seconds, until a coroutine refills it. Activation fills the pool and shows the smoke trail.
 */
using System.Collections;
using UnityEngine;

public class TurretEMP : IAttachedWeapon
{
    private float holdTotalDamage = 3000;
    private float holdCurDamage = 3000;
    private bool IsRebuilding;
    private float holdSecond = 5.0f;
    public ParticleSystem smokeTrail;
    public GameObject delRef1;
    Coroutine CorRestart;

    protected override void process()
    {
    }

    public override void deactivate(bool detach)
    {
        // The base deactivation is skipped in a sandbox battle when the animal two parents up has
        // prefab index 209 and the player has no army. This assumes the turret has a grandparent.
        if (GameTmpDataManager.GetInstance().IsEnterSandboxBattle && transform.parent.parent.GetComponent<BaseAnimal>() != null && transform.parent.parent.GetComponent<BaseAnimal>().prefabIndex == 209 && !SandboxVictoryChecker.playerHasAnArmy())
        {
            return;
        }
        base.deactivate(detach);
    }

    protected override void deactivateExtra()
    {
    }

    protected override void activateExtra()
    {
        InitEMP();
        Destroy(delRef1);
    }

    public override float getPrice()
    {
        if (GameTmpDataManager.GetInstance().IsEnterSandboxBattle)
            return 500;
        else
            return 200;
    }

    void InitEMP()
    {
        holdCurDamage = holdTotalDamage;
        IsRebuilding = false;
        smokeTrail.gameObject.SetActive(true);
    }

    void Damaged()
    {
        IsRebuilding = true;
        smokeTrail.gameObject.SetActive(false);
        // The handle is kept so onDestroyImp can stop a pending refill.
        CorRestart =  StartCoroutine(IERestart());
    }

    IEnumerator IERestart()
    {
        yield return new WaitForSeconds(5);
        InitEMP();
    }

    public float processDamage(float demage)
    {
        if (IsRebuilding)
        {
            return 1;
        }

        // A 1000 hit takes 800 from the pool, so 3000 becomes 2200. About 3750 total damage
        // empties a full pool.
        holdCurDamage -= demage * 0.8f;

        if (holdCurDamage <= 0)
        {
            // The hit that empties the pool still returns 0.2. Later hits return 1 until the
            // refill.
            Damaged();
        }

        return 0.2f;
    }

    protected override void onDestroyImp()
    {
        if(null != CorRestart)
        {
            StopCoroutine(CorRestart);
        }

        base.onDestroyImp();
    }

    private void OnTriggerEnter(Collider other)
    {
        IAnimalRigidBodyControl rc = other.GetComponent<IAnimalRigidBodyControl>();
        if (rc != null && rc.animalScript.team == getAnimalScript().team)
        {
            // Leaving the trigger sets the field to null, as OnTriggerExit below shows.
            rc.getAnimalScript().getDamageProcessor().EMPTrigger = this;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        IAnimalRigidBodyControl rc = other.GetComponent<IAnimalRigidBodyControl>();
        if (rc != null && rc.animalScript.team == getAnimalScript().team)
        {
            rc.getAnimalScript().getDamageProcessor().EMPTrigger = null;
        }
    }
}
