/*
 * Supplies the ankylosaurus attack clips and the random sound-period bounds that the IAnimalAudio
 * base reads. The bounds are static, so every instance shares them, and they grow in proportion to
 * the living count once it goes above 15, which spaces out the sounds of large herds.
 */
using UnityEngine;

public class AnkylosaurusAudio : IAnimalAudio
{
    /// <summary>
    /// Idle sounds come every 3 to 7 s and attack sounds every 2 to 4 s while the count is below
    /// 15.
    /// </summary>
    private static float minPeriodForIdleSound = 3;
    private static float maxPeriodForIdleSound = 7;
    private static float minPeriodForAttackSound = 2;
    private static float maxPeriodForAttackSound = 4;
   
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;
    public AudioClip attackSound5;

    public override void startExtraProcessing()
    {
        // The clips are appended to the inherited attackSounds list in this order, once at start.
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
    }

    /// <summary>
    /// Above 15 each bound is scaled by aliveCount/15: at 30 idle becomes 6 to 14 s and attack 4 to
    /// 8 s. At exactly 15 neither branch runs and the previous values stay.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3;
        }
        else if (aliveCount > 15)
        {
            minPeriodForIdleSound = 3.0f * aliveCount / 15.0f;
        }

        if (aliveCount < 15)
        {
            maxPeriodForIdleSound = 7;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForIdleSound = 7.0f * aliveCount / 15.0f;
        }

        if (aliveCount < 15)
        {
            minPeriodForAttackSound = 2;
        }
        else if (aliveCount > 15)
        {
            minPeriodForAttackSound = 2.0f * aliveCount / 15.0f;
        }

        if (aliveCount < 15)
        {
            maxPeriodForAttackSound = 4;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForAttackSound = 4.0f * aliveCount / 15.0f;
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
