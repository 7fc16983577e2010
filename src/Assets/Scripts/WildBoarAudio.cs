/*
 * Keeps the idle and attack sound timing windows in static fields, so one call from any boar
 * changes them for every boar. At startup it fills the base class's sound lists from seven clip
 * slots of each kind. updatePeriodTimes widens the windows in proportion once the population
 * passes a threshold, so a crowd of boars does not flood the scene with sound.
 */
using UnityEngine;

public class WildBoarAudio : IAnimalAudio
{
    /// <summary>
    /// Static defaults used until updatePeriodTimes first runs; the base class reads them through
    /// the getters below.
    /// </summary>
    private static float minPeriodForIdleSound = 3;
    private static float maxPeriodForIdleSound = 6;
    private static float minPeriodForAttackSound = 2;
    private static float maxPeriodForAttackSound = 4;

    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioClip idleSound3;
    public AudioClip idleSound4;
    public AudioClip idleSound5;
    public AudioClip idleSound6;
    public AudioClip idleSound7;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;
    public AudioClip attackSound7;

    public override void startExtraProcessing()
    {
        // Each slot is added as it is, including one left unassigned in the inspector.
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        idleSounds.Add(idleSound4);
        idleSounds.Add(idleSound5);
        idleSounds.Add(idleSound6);
        idleSounds.Add(idleSound7);

        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
        attackSounds.Add(attackSound7);
    }

    public static void updatePeriodTimes(float wildBoarsAliveCount)
    {
        // Below 15 boars the idle window is 3–6 s; above 15 it grows in proportion, for example 30
        // boars give 6–12 s. At exactly 15 neither branch runs and the previous values stay.
        if (wildBoarsAliveCount < 15)
        {
            minPeriodForIdleSound = 3;
        }
        else if (wildBoarsAliveCount > 15)
        {
            minPeriodForIdleSound = 3 * wildBoarsAliveCount / 15;
        }
        if (wildBoarsAliveCount < 15)
        {
            maxPeriodForIdleSound = 6;
        }
        else if (wildBoarsAliveCount > 15)
        {
            maxPeriodForIdleSound = 6 * wildBoarsAliveCount / 15;
        }
        // Attack sounds use a threshold of 25 instead: 50 boars give 4–8 s, and exactly 25 leaves
        // the values unchanged.
        if (wildBoarsAliveCount < 25)
        {
            minPeriodForAttackSound = 2;
        }
        else if (wildBoarsAliveCount > 25)
        {
            minPeriodForAttackSound = 2 * wildBoarsAliveCount / 25;
        }
        if (wildBoarsAliveCount < 25)
        {
            maxPeriodForAttackSound = 4;
        }
        else if (wildBoarsAliveCount > 25)
        {
            maxPeriodForAttackSound = 4 * wildBoarsAliveCount / 25;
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
