/*
 * Supplies the idle and attack sound period ranges for this animal's audio. The ranges live in
 * static fields shared by every instance, and the idle clip is added to the base class list on
 * start.
 */
using UnityEngine;

public class DunkallAudio : IAnimalAudio
{
    private static float minPeriodForIdleSound = 3f;
    private static float maxPeriodForIdleSound = 7f;

    private static float minPeriodForAttackSound = 2.5f;
    private static float maxPeriodForAttackSound = 4f;

    public AudioClip attackSound1;
    public AudioClip idleSound1;


    public override void startExtraProcessing()
    {
        idleSounds.Add(idleSound1);
    }

    /// <summary>
    /// Once the alive count reaches 5, all four periods stretch in proportion to it; below 5 the
    /// base values hold. Example: 10 alive gives idle periods of 6 to 14 s and attack periods of 5
    /// to 8 s.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 5)
        {
            DunkallAudio.minPeriodForIdleSound = 3f;
        }
        else
        {
            DunkallAudio.minPeriodForIdleSound = 3f * aliveCount / 5;
        }

        if (aliveCount < 5)
        {
            DunkallAudio.maxPeriodForIdleSound = 7f;
        }
        else
        {
            DunkallAudio.maxPeriodForIdleSound = 7f * aliveCount / 5;
        }

        if (aliveCount < 5)
        {
            DunkallAudio.minPeriodForAttackSound = 2.5f;
        }
        else
        {
            DunkallAudio.minPeriodForAttackSound = 2.5f * aliveCount / 5;
        }

        if (aliveCount < 5)
        {
            DunkallAudio.maxPeriodForAttackSound = 4f;
        }
        else
        {
            DunkallAudio.maxPeriodForAttackSound = 4f * aliveCount / 5;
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
