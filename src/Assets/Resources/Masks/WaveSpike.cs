/*
 * Spawns a ground spike for an attacking animal: init hands the owner to the damage components,
 * scales their damage, and raycasts down to place the spike on the ground with a random tilt of up
 * to 25 degrees. Two timers then run: after 1.5 to 2 seconds the piercer goes and the hide
 * animation plays, and at 3 seconds the object is destroyed. With no ground hit, it is destroyed
 * at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveSpike : MonoBehaviour
{
    public BloodSplash bloodSplash;
    public ClawHook piercer;
    public DamageInflicterConstant inflicter1;
    public DamageInflicterConstant inflicter2;

    public Animator spikeAnimator;
    public Transform spikeCont;
    public Transform debris;

    public LayerMask groundLayer;
    protected RaycastHit hit;

    public void init(IAnimal animalScript, Transform animal, float damageMutliplier)
    {
        bloodSplash.animal = animal;
        piercer.animalScriptObject = animal.gameObject;

        // The multiplier scales the current values, so calling init twice compounds it.
        piercer.damagePerSecond = piercer.damagePerSecond * damageMutliplier;

        inflicter1.damage = inflicter1.damage * damageMutliplier;
        inflicter2.damage = inflicter2.damage * damageMutliplier;

        inflicter1.ownerAnimal = animalScript;
        inflicter2.ownerAnimal = animalScript;

        // The ray starts 100 units up and reaches 1000, so ground up to 900 units below the spawn
        // point is found.
        if (Physics.Raycast(transform.position + new Vector3(0, 100, 0), Vector3.down, out hit, 1000f, groundLayer))
        {
            spikeCont.localEulerAngles = new Vector3(Util.rand(-25f, 25f), 0f, Util.rand(-25f, 25f));
            spikeCont.position = hit.point;
            debris.position = hit.point;

            spikeAnimator.Play("SpikeShow");
            StartCoroutine(hide(Util.rand(1.5f, 2f)));
            // Counted from init, so the hide, at 2 seconds at most, always runs before this.
            StartCoroutine(destroy(3f));
        }

        else Destroy(gameObject);
    }

    IEnumerator hide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Only the piercer component is removed, so piercing stops while the spike keeps playing
        // its retract animation.
        Destroy(piercer);
        spikeAnimator.Play("SpikeHide");
    }

    IEnumerator destroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(gameObject);
    }
}
