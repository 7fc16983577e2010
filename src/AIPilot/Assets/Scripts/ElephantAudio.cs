using UnityEngine;

/// <summary>
/// Clips are added in field order. Unassigned clip fields are still added, as null entries.
/// </summary>
public class ElephantAudio : IAnimalAudio
{
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioClip idleSound3;
    public AudioClip idleSound4;
    public AudioClip idleSound5;
    public AudioClip idleSound6;
    public AudioClip idleSound7;
    public AudioClip idleSound8;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;
    public AudioClip attackSound6;
    public AudioClip attackSound7;

    /// <summary>
    /// These are static, so every elephant shares the same periods, set by updatePeriodTimes.
    /// </summary>
    private static float minPeriodForIdleSound = 3F;
    private static float maxPeriodForIdleSound = 7F;
    private static float minPeriodForAttackSound = 3F;
    private static float maxPeriodForAttackSound = 5F;

    public override void startExtraProcessing()
    {   
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        idleSounds.Add(idleSound4);
        idleSounds.Add(idleSound5);
        idleSounds.Add(idleSound6);
        idleSounds.Add(idleSound7);
        idleSounds.Add(idleSound8);
        
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
        attackSounds.Add(attackSound7);
    }

    /// <summary>
    /// Below 15 elephants the base periods apply. Above 15 they scale linearly: with 30 elephants,
    /// idle runs 6 to 14 s and attack 6 to 10 s. At exactly 15 neither branch runs and the previous
    /// values stay.
    /// </summary>
    public static void updatePeriodTimes(float elephantsAliveCount)
    {
        if (elephantsAliveCount < 15F)
        {
            minPeriodForIdleSound = 3F;
        }
        else if (elephantsAliveCount > 15F)
        {
            // if this number is not big, go in a high pitch and into annoying mode
            minPeriodForIdleSound = 3F * elephantsAliveCount / 15F;
        }

        if (elephantsAliveCount < 15F)
        {
            maxPeriodForIdleSound = 7F; 
        }
        else if (elephantsAliveCount > 15F)
        {
            // if this number is not big, go in a high pitch and into annoying mode
            maxPeriodForIdleSound = 7F * elephantsAliveCount / 15F; 
        }

        if (elephantsAliveCount < 15F)
        {
            minPeriodForAttackSound = 3F;
        }
        else if (elephantsAliveCount > 15F)
        {
            // if this number is not big, go in a high pitch and into annoying mode
            minPeriodForAttackSound = 3F * elephantsAliveCount / 15F;
        }

        if (elephantsAliveCount < 15F)
        {
            maxPeriodForAttackSound = 5F;
        }
        else if (elephantsAliveCount > 15F)
        {
            // if this number is not big, go in a high pitch and into annoying mode
            maxPeriodForAttackSound = 5F * elephantsAliveCount / 15F;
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
