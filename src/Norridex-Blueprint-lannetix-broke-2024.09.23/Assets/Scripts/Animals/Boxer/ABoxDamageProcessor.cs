/*
 * Gives the box 500 starting health. On death it destroys its damage-taking object and, one second
 * later, divides the main body's mass by 20, so a mass of 80 becomes 4.
 */
using System.Collections;
using UnityEngine;

public class ABoxDamageProcessor : IDamageTakerProcessor
{
    public GameObject damageTaker1;
    public Rigidbody mainRigidBody;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override float getDefaultInitHealth()
    {
        return 500f;
    }

    public override void processDeathExtra()
    {
        Destroy(damageTaker1);
        StartCoroutine(changeMass(1f));
    }

    private IEnumerator changeMass(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        mainRigidBody.mass = mainRigidBody.mass / 20f;
    }
}
