/*
 * Holds the gorilla's idle and attack clips and the ranges of time between sounds. The ranges are
 * static, so updatePeriodTimes rescales them for every gorilla at once. Below 15 alive the base
 * ranges apply. Above 15 each bound grows by aliveCount/15: at 30 alive, idle sounds are 6 to 14 s
 * apart and attack sounds 4 to 8 s. At exactly 15 no branch runs and the previous values stay.
 */
using UnityEngine;



public class GorillaAudio : IAnimalAudio
{
    private static float minPeriodForIdleSound = 3f;
    private static float maxPeriodForIdleSound = 7f;
    private static float minPeriodForAttackSound = 2;
    private static float maxPeriodForAttackSound = 4;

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

   

    public override void startExtraProcessing()
    {
        // Appends to the inherited lists in a fixed order: six idle clips, then six attack clips.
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



    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3.0f;
        }
        else if (aliveCount > 15)
        {
            // Linear growth: at 20 alive, 3 × 20 / 15 = 4 s.
            minPeriodForIdleSound = 3.0f * aliveCount / 15.0f;
        }

        if(aliveCount<15)
        {
            maxPeriodForIdleSound = 7.0f;
        }else if (aliveCount > 15)
        {
            maxPeriodForIdleSound = 7.0f * aliveCount / 15.0f;
        }

        if (aliveCount < 15f)
        {
            minPeriodForAttackSound = 2.0f;
        }
        else if(aliveCount>15)
        {
            minPeriodForAttackSound = 2.0f * aliveCount / 15.0f;
        }

        if (aliveCount < 15)
        {
            maxPeriodForAttackSound = 4.0f;
        }
        else if(aliveCount>15)
        {
            maxPeriodForAttackSound = 4.0f * aliveCount / 15.0f;
        }
    }



    /// <summary>
    /// These getters return the static values, so every instance reports the same periods.
    /// </summary>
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
