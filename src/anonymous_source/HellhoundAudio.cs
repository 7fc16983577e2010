/*
 * Supplies hellhound sound timing and registers four attack clips. The idle and attack sound
 * periods are static, so one call to updatePeriodTimes changes them for every instance. Hellhound
 * calls it whenever its alive count changes.
 */
using UnityEngine;

public class HellhoundAudio : IAnimalAudio
{
    static float minPeriodForIdleSound = 3.0f;
    static float maxPeriodForIdleSound = 7.0f;

    static float minPeriodForAttackSound = 2.0f;
    static float maxPeriodForAttackSound = 4.0f;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;

    public override void startExtraProcessing()
    {
        // Adds the four assigned clips to the inherited attackSounds list.
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
    }

    public static void updatePeriodTimes(float aliveCount)
    {
        // Below 15 hounds the base periods apply. From 15 on, each bound grows in proportion to
        // the count; with 30 alive, idle sounds fall every 6 to 14 s and attack sounds every 4 to
        // 8 s.
        if (aliveCount < 15f)
        {
            minPeriodForIdleSound = 3.0f;
        }
        else
        {
            minPeriodForIdleSound = 3.0f * aliveCount / 15f;
        }

        if (aliveCount < 15f)
        {
            maxPeriodForIdleSound = 7.0f;
        }
        else
        {
            maxPeriodForIdleSound = 7.0f * aliveCount / 15f;
        }

        if (aliveCount < 15f)
        {
            minPeriodForAttackSound = 2.0f;
        }
        else
        {
            minPeriodForAttackSound = 2.0f * aliveCount / 15f;
        }

        if (aliveCount < 15f)
        {
            maxPeriodForAttackSound = 4.0f;
        }
        else
        {
            maxPeriodForAttackSound = 4.0f * aliveCount / 15f;
        }
    }

    override
    public float getMinPeriodForIdleSound()
    {
        return HellhoundAudio.minPeriodForIdleSound;
    }

    override
    public float getMaxPeriodForIdleSound()
    {
        return HellhoundAudio.maxPeriodForIdleSound;
    }

    override
    public float getMinPeriodForAttackSound()
    {
        return HellhoundAudio.minPeriodForAttackSound;
    }

    override
    public float getMaxPeriodForAttackSound()
    {
        return HellhoundAudio.maxPeriodForAttackSound;
    }
}
