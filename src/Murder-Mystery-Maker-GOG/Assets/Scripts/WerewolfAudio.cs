/*
 * Keeps werewolf sound timing in static fields shared by all instances, so a change made through
 * updatePeriodTimes applies to every werewolf at once. startExtraProcessing fills the inherited
 * attackSounds list with the six assigned clips in order.
 */
using UnityEngine;

public class WerewolfAudio : IAnimalAudio
{
    /// <summary>
    /// These starting values match what updatePeriodTimes sets below its thresholds.
    /// </summary>
    private static float minPeriodForIdleSound = 3;
    private static float maxPeriodForIdleSound = 7;
    private static float minPeriodForAttackSound = 1;
    private static float maxPeriodForAttackSound = 3;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;

    public override void startExtraProcessing()
    {
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
    }

    /// <summary>
    /// Idle periods stay at 3–7 s below 15 werewolves and attack periods at 1–3 s below 5, then
    /// grow in proportion to the count. With 30 alive, idle becomes 6–14 s and attack 6–18 s. Each
    /// formula equals its fixed value at the threshold (3*15/15 = 3), so there is no jump. The
    /// float parameter keeps the division from truncating.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3;
        }
        else
        {
            minPeriodForIdleSound = 3 * aliveCount / 15;
        }

        if (aliveCount < 15)
        {
            maxPeriodForIdleSound = 7;
        }
        else
        {
            maxPeriodForIdleSound = 7 * aliveCount / 15;
        }

        if (aliveCount < 5)
        {
            minPeriodForAttackSound = 1;
        }
        else
        {
            minPeriodForAttackSound = 1 * aliveCount / 5;
        }

        if (aliveCount < 5)
        {
            maxPeriodForAttackSound = 3;
        }
        else
        {
            maxPeriodForAttackSound = 3 * aliveCount / 5;
        }
    }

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
