/*
 * Supplies six attack clips and the idle and attack sound intervals for the giant. The intervals
 * are static, so updatePeriodTimes changes them for every instance at once and lengthens them as
 * the count passed in grows.
 */
using UnityEngine;

public class GoroTheGiantAudio : IAnimalAudio
{
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;

    static float minPeriodForIdleSound = 3f;
    static float maxPeriodForIdleSound = 7f;
    static float minPeriodForAttackSound = 3f;
    static float maxPeriodForAttackSound = 5f;

    public override void startExtraProcessing()
    {
        // Appended to the inherited attackSounds list, so the order here is the list order.
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
    }

    /// <summary>
    /// Idle intervals scale above 15 and attack intervals from 5 upward, both as count / 5 times
    /// the base. At a count of 20, idle becomes 12 to 28 and attack 12 to 20. At exactly 15 the
    /// idle values are left as they were.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3f;
        }
        else if (aliveCount > 15)
        {
            minPeriodForIdleSound = 3f * aliveCount / 5;
        }

        if (aliveCount < 15)
        {
            maxPeriodForIdleSound = 7f;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForIdleSound = 7f * aliveCount / 5;
        }

        if (aliveCount < 5)
        {
            minPeriodForAttackSound = 3f;
        }
        else if (aliveCount >= 5)
        {
            minPeriodForAttackSound = 3f * aliveCount / 5;
        }

        if (aliveCount < 5)
        {
            maxPeriodForAttackSound = 5f;
        }
        else if (aliveCount >= 5)
        {
            maxPeriodForAttackSound = 5f * ((float)aliveCount) / 5f;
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
