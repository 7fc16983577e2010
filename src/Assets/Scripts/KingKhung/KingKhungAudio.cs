/*
 * Supplies this creature's sound clips and timing to IAnimalAudio. startExtraProcessing fills the
 * base idle and attack lists. The period values are static, so every instance reads the same
 * values, and updatePeriodTimes rescales them from KingKhung's alive count: more creatures alive
 * means longer gaps between sounds.
 */
using UnityEngine;

public class KingKhungAudio : IAnimalAudio
{
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioClip idleSound3;
    public AudioClip idleSound4;
    public AudioClip idleSound5;
    public AudioClip idleSound6;

    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;

    private static float minPeriodForIdleSound = 3; // numbers just here just in case the period of update time were never called
    private static float maxPeriodForIdleSound = 7;
    private static float minPeriodForAttackSound = 2;
    private static float maxPeriodForAttackSound = 4;


    public override void startExtraProcessing()
    {
        // All six clips are added in order, whether or not they are assigned in the inspector.
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        idleSounds.Add(idleSound4);
        idleSounds.Add(idleSound5);
        idleSounds.Add(idleSound6);

        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
    }

    /// <summary>
    /// Below 15 alive, each period uses its default; above 15, each default is scaled by count /
    /// 15. For example, 30 alive gives idle sounds every 6–14 s and attack sounds every 4–8 s.
    /// Exactly 15 matches no branch, so the values from the previous count stay in place.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3;
        }
        else if (aliveCount > 15)
        {
            minPeriodForIdleSound = (3 * aliveCount)/15;
        }

        if (aliveCount < 15)
        {
            maxPeriodForIdleSound = 7;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForIdleSound = (7 * aliveCount) / 15;
        }

        if (aliveCount < 15)
        {
            minPeriodForAttackSound = 2;
        }
        else if (aliveCount > 15)
        {
            minPeriodForAttackSound = (2 * aliveCount) / 15;
        }

        if (aliveCount < 15)
        {
            maxPeriodForAttackSound = 4;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForAttackSound = (4 * aliveCount) / 15;
        }
    }

    public override float getMinPeriodForIdleSound()
    {
        return KingKhungAudio.minPeriodForIdleSound;
    }

    public override float getMaxPeriodForIdleSound()
    {
        return KingKhungAudio.maxPeriodForIdleSound;
    }

    public override float getMinPeriodForAttackSound()
    {
        return KingKhungAudio.minPeriodForAttackSound;
    }

    public override float getMaxPeriodForAttackSound()
    {
        return KingKhungAudio.maxPeriodForAttackSound;
    }
}
