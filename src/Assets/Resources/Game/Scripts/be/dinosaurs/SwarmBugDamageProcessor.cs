/*
 * On death it lowers the alive count, removes the audio, the jaw and both damage takers, and fades
 * the wings and legs to idle over 0.5 s. Two coroutines then remove the animators after 1 s and
 * show the blood pool after 4 s.
 */
using System.Collections;
using UnityEngine;

public class SwarmBugDamageProcessor : IDamageTakerProcessor
{
    public Animator wingsAnimator;
    public Animator legsAnimator;
    public GameObject jawBite;
    public SwarmBugAudio animAudio;
    public GameObject damageTaker1;
    public GameObject damageTaker2;

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage) { }

    public override float getDefaultInitHealth()
    {
        return 100;
    }

    public override void processDeathExtra()
    {
        animalScript.decreaseAliveCount();
        animAudio.destroy();
        Destroy(jawBite);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        wingsAnimator.CrossFade("WingsIdle", 0.5f);
        legsAnimator.CrossFade("LegsIdle", 0.5f);
        // The 1 s wait lets the 0.5 s cross-fades finish before the animators are destroyed.
        StartCoroutine(destroyAnimators(1));
        StartCoroutine(showBloodPool(4));
    }

    private IEnumerator destroyAnimators(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(wingsAnimator);
        Destroy(legsAnimator);
    }
}
