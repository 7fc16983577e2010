using UnityEngine;

public class DeinonychusAudio : IAnimalAudio
{
    /// <summary>
    /// Static, so every instance reads the same periods. updatePeriodTimes rewrites them.
    /// </summary>
    private static float minPeriodForIdleSound = 3f;

    private static float maxPeriodForIdleSound = 7f;

    private static float minPeriodForAttackSound = 2f;

    private static float maxPeriodForAttackSound = 4f;

    public AudioClip attackSound1;

    public AudioClip attackSound2;

    public AudioClip attackSound3;

    public AudioClip attackSound4;

    public AudioClip attackSound5;



    public override void startExtraProcessing()
    {
        // Adds all five clips in a fixed order. An unassigned slot is added as null.
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
    }



    public static void updatePeriodTimes(float aliveCount)
    {
        // minimum time for idle sounds constant until a threshold, then updated according to a linear proportion
        if (aliveCount < 15f)
        {
            minPeriodForIdleSound = 3f;
        }
        else if (aliveCount > 15f)
        {
            minPeriodForIdleSound = 3f * aliveCount / 15f;
        }

        // maximum time for idle sounds constant until a threshold, then updated according to a linear proportion
        if (aliveCount < 15f)
        {
            maxPeriodForIdleSound = 7f;
        }
        else if (aliveCount > 15f)
        {
            maxPeriodForIdleSound = 7f * aliveCount / 15f;
        }

        // minimum time for attack sounds constant until a threshold, then updated according to a linear proportion
        if (aliveCount < 15f)
        {
            minPeriodForAttackSound = 2f;
        }
        else if (aliveCount > 15f)
        {
            minPeriodForAttackSound = 2f * aliveCount / 15f;
        }

        // maximum time for attack sounds constant until a threshold, then updated according to a linear proportion
        if (aliveCount < 15f)
        {
            maxPeriodForAttackSound = 4f;
        }
        else if (aliveCount > 15f)
        {
            maxPeriodForAttackSound = 4f * aliveCount / 15f;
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
