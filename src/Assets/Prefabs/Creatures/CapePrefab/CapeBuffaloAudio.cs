/*
 * Supplies the buffalo's idle and attack sound clips to the IAnimalAudio base and sets the random
 * range of seconds between sounds. The ranges are static, so one call to updatePeriodTimes, made
 * from CapeBuffalo whenever a buffalo is added or removed, changes the timing for all buffaloes
 * together. At nine or more buffaloes the periods grow in proportion to the count, which thins out
 * the sound from large herds.
 */
using UnityEngine;

public class CapeBuffaloAudio : IAnimalAudio
{
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioClip idleSound3;
    public AudioClip idleSound4;
    public AudioClip idleSound5;
    public AudioClip idleSound6;
    public AudioClip idleSound7;
    public AudioClip idleSound8;
    public AudioClip idleSound9;
    public AudioClip idleSound10;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;
    public AudioClip attackSound7;
    public AudioClip attackSound8;
    public AudioClip attackSound9;

    /// <summary>
    /// Shared by all instances; these hold the base values until updatePeriodTimes changes them.
    /// </summary>
    static float minPeriodForIdleSound = 3f;
    static float maxPeriodForIdleSound = 6f;
    static float minPeriodForAttackSound = 2f;
    static float maxPeriodForAttackSound = 4f;

    public override void startExtraProcessing()
    {
        // Clips are appended in field order, 10 idle and 9 attack; an unassigned field still takes
        // a slot in its list.
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        idleSounds.Add(idleSound4);
        idleSounds.Add(idleSound5);
        idleSounds.Add(idleSound6);
        idleSounds.Add(idleSound7);
        idleSounds.Add(idleSound8);
        idleSounds.Add(idleSound9);
        idleSounds.Add(idleSound10);

        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
        attackSounds.Add(attackSound7);
        attackSounds.Add(attackSound8);
        attackSounds.Add(attackSound9);
    }

    /// <summary>
    /// Below 9, each period stays at its base value. From 9 on, each is scaled by count / 9, which
    /// matches the base exactly at 9, so there is no jump. For example, 18 buffaloes give idle 6–12
    /// s and attack 4–8 s. The int count from CapeBuffalo is converted to float here.
    /// </summary>
    public static void updatePeriodTimes(float bullsAliveCount)
    {
        if (bullsAliveCount < 9f)
        {
            minPeriodForIdleSound = 3f;
        }
        else
        {
            minPeriodForIdleSound = 3f * bullsAliveCount / 9f;
        }

        if (bullsAliveCount < 9f)
        {
            maxPeriodForIdleSound = 6f;
        }
        else
        {
            maxPeriodForIdleSound = 6f * bullsAliveCount / 9f;
        }

        if (bullsAliveCount < 9f)
        {
            minPeriodForAttackSound = 2f;
        }
        else
        {
            minPeriodForAttackSound = 2f * bullsAliveCount / 9f;
        }

        if (bullsAliveCount < 9f)
        {
            maxPeriodForAttackSound = 4f;
        }
        else
        {
            maxPeriodForAttackSound = 4f * bullsAliveCount / 9f;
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
