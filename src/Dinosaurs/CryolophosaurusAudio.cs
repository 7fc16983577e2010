/*
 * Holds the sound timing for this species in static fields, so every instance plays idle and
 * attack sounds on the same period ranges. The creature class calls updatePeriodTimes whenever its
 * shared alive count changes. The periods grow in proportion to the count above 15, to thin out
 * the overall noise.
 */
using UnityEngine;

public class CryolophosaurusAudio : IAnimalAudio
{
    static float minPeriodForIdleSound = 3;
    static float maxPeriodForIdleSound = 7;

    static float minPeriodForAttackSound = 2;
    static float maxPeriodForAttackSound = 4;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;

    /// <summary>
    /// Adds the five clips to the inherited attackSounds list, in field order.
    /// </summary>
    public override void startExtraProcessing()
    {
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
    }

    public static void updatePeriodTimes(float aliveCount)
    {
        // Below 15 the base periods apply; above 15 each scales by count / 15. For example, 30
        // alive gives idle 6 to 14 s and attack 4 to 8 s. At exactly 15 neither branch runs, so
        // the previous values stay in place.
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3;
        }
        else if (aliveCount > 15)
        {
            minPeriodForIdleSound = 3 * aliveCount / 15;
        }

        if (aliveCount < 15)
        {
            maxPeriodForIdleSound = 7;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForIdleSound = 7 * aliveCount / 15;
        }

        if (aliveCount < 15)
        {
            minPeriodForAttackSound = 2;
        }
        else if (aliveCount > 15)
        {
            minPeriodForAttackSound = 2 * aliveCount / 15;
        }

        if (aliveCount < 15)
        {
            maxPeriodForAttackSound = 4;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForAttackSound = 4 * aliveCount / 15;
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
