/*
 * Registers this animal's four idle and four attack clips in the base class lists and serves the
 * sound periods, which are static so every instance shares them; updatePeriodTimes rescales the
 * periods from the number of live Brachiosaurus instances.
 */
using UnityEngine;

public class BrachiosaurusAudio : IAnimalAudio
{
    /// <summary>
    /// These starting values hold only until the first updatePeriodTimes call replaces them.
    /// </summary>
    private static float minPeriodForIdleSound = 8f;

    private static float maxPeriodForIdleSound = 10f;

    private static float minPeriodForAttackSound = 3.5f;

    private static float maxPeriodForAttackSound = 5f;

    public AudioClip idleSound1;

    public AudioClip idleSound2;

    public AudioClip idleSound3;

    public AudioClip idleSound4;

    public AudioClip attackSound1;

    public AudioClip attackSound2;

    public AudioClip attackSound3;

    public AudioClip attackSound4;

    public override void startExtraProcessing()
    {
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        idleSounds.Add(idleSound4);
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
    }

    /// <summary>
    /// Below 15 alive the periods are fixed at 5/8 s (idle) and 3.5/5 s (attack); from 15 up they
    /// grow in proportion, for example 30 alive gives 10/16 s and 7/10 s.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        minPeriodForIdleSound = ((!(aliveCount < 15f)) ? (5f * aliveCount / 15f) : 5f);
        maxPeriodForIdleSound = ((!(aliveCount < 15f)) ? (8f * aliveCount / 15f) : 8f);
        minPeriodForAttackSound = ((!(aliveCount < 15f)) ? (3.5f * aliveCount / 15f) : 3.5f);
        maxPeriodForAttackSound = ((!(aliveCount < 15f)) ? (5f * aliveCount / 15f) : 5f);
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
