/*
 * Supplies skeleton warrior attack clips and the random period ranges for idle and attack sounds.
 * The four periods are static, so every instance reads the same values. updatePeriodTimes rescales
 * them all at once from the number of living warriors.
 */
using UnityEngine;

public class SkeletionWarriorAudio : IAnimalAudio
{
    private static float minPeriodForIdleSound = 3.0f;
    private static float maxPeriodForIdleSound = 7.0f;
    private static float minPeriodForAttackSound = 2.5f;
    private static float maxPeriodForAttackSound = 4.0f;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;

    /// <summary>
    /// Appends the four clips in field order to the inherited attackSounds list.
    /// </summary>
    public override void startExtraProcessing()
    {
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
    }

    //此方法会在骷髅战士的实例数量变化时被调用
    public static void updatePeriodTimes(float aliveCount)
    {
        // Below 5 living warriors the base values hold. From 5 up, each period grows in
        // proportion: 5 gives the base values, and 10 doubles them to idle 6 to 14 s and attack 5
        // to 8 s.
        if (aliveCount < 5.0f)
        {
            minPeriodForIdleSound = 3.0f;
        }
        else
        {
            minPeriodForIdleSound = 3.0f * aliveCount / 5.0f;
        }

        if (aliveCount < 5.0f)
        {
            maxPeriodForIdleSound = 7.0f;
        }
        else
        {
            maxPeriodForIdleSound = 7.0f * aliveCount / 5.0f;
        }

        if (aliveCount < 5.0f)
        {
            minPeriodForAttackSound = 2.5f;
        }
        else
        {
            minPeriodForAttackSound = 2.5f * aliveCount / 5.0f;
        }

        if (aliveCount < 5.0f)
        {
            maxPeriodForAttackSound = 4.0f;
        }
        else
        {
            maxPeriodForAttackSound = 4.0f * aliveCount / 5.0f;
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
