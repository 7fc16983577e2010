/*
 * Supplies the ant's five attack clips to the inherited attackSounds list. It also stretches the
 * sound periods as more ants are alive. The period values are static, so updatePeriodTimes changes
 * them for every ant at once, and the getters just return them.
 */
using UnityEngine;

public class GiantBulldogAudio : IAnimalAudio
{
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;

    public override void startExtraProcessing()
    {
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
    }

    /// <summary>
    /// Below 15 ants, the defaults apply: idle 3–7 s, attack 2–4 s. Above 15, each value scales by
    /// count / 15, so 30 ants give idle 6–14 s and attack 4–8 s. A count of exactly 15 leaves the
    /// current values unchanged.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15.0f)
        {
            minPeriodForIdleSound = 3.0f;
        }
        else if (aliveCount > 15.0f)
        {
            minPeriodForIdleSound = 3.0f * aliveCount / 15.0f;
        }
        if (aliveCount < 15.0f)
        {
            maxPeriodForIdleSound = 7.0f;
        }
        else if (aliveCount > 15.0f)
        {
            maxPeriodForIdleSound = 7.0f * aliveCount / 15.0f;
        }
        if (aliveCount < 15.0f)
        {
            minPeriodForAttackSound = 2.0f;
        }
        else if (aliveCount > 15.0f)
        {
            minPeriodForAttackSound = 2.0f * aliveCount / 15.0f;
        }
        if (aliveCount < 15.0f)
        {
            maxPeriodForAttackSound = 4.0f;
        }
        else if (aliveCount > 15.0f)
        {
            maxPeriodForAttackSound = 4.0f * aliveCount / 15.0f;
        }
    }

    /// <summary>
    /// These initial values match the below-15 defaults that updatePeriodTimes sets.
    /// </summary>
    private static float minPeriodForIdleSound = 3.0f;
    private static float maxPeriodForIdleSound = 7.0f;
    private static float minPeriodForAttackSound = 2.0f;
    private static float maxPeriodForAttackSound = 4.0f;

    public override float getMinPeriodForIdleSound()
    {
        return minPeriodForIdleSound;
    }

    public override float getMaxPeriodForIdleSound()
    {
        return maxPeriodForIdleSound;
    }

    public override float getMinPeriodForAttackSound()
    {
        return minPeriodForAttackSound;
    }

    public override float getMaxPeriodForAttackSound()
    {
        return maxPeriodForAttackSound;
    }
}
