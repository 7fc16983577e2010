/*
 * Keeps the rhino sound clips and the random period ranges between idle and attack sounds. The
 * periods are static, so every rhino shares the same values. Rhino resets them through
 * updatePeriodTimes each time the live rhino count changes. startExtraProcessing loads the clip
 * fields into the inherited idleSounds and attackSounds lists.
 */
using UnityEngine;

public class RhinoAudio : IAnimalAudio
{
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
        idleSounds.Add(idleSound5);
        idleSounds.Add(idleSound6);

        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
    }




    /// <summary>
    /// Below 15 rhinos the base periods are used. Above 15 they scale linearly: with 30 rhinos idle
    /// sounds come every 6 to 12 seconds and attack sounds every 4 to 8. At exactly 15 no branch
    /// runs, so the previous values stay.
    /// </summary>
    public static void updatePeriodTimes(float rhinosAliveCount)
    {

        if (rhinosAliveCount < 15)
        {

            minPeriodForIdleSound = 3;

        }
        else if (rhinosAliveCount > 15)
        {

            minPeriodForIdleSound = 3 * rhinosAliveCount / 15;

        }


        if(rhinosAliveCount < 15)
        {

            maxPeriodForIdleSound = 6;

        }
        else if (rhinosAliveCount > 15)
        {

            maxPeriodForIdleSound = 6 * rhinosAliveCount / 15;

        }


        if (rhinosAliveCount < 15)
        {

            minPeriodForAttackSound = 2;

        }
        else if (rhinosAliveCount > 15)
        {

            minPeriodForAttackSound = 2 * rhinosAliveCount / 15;

        }


        if(rhinosAliveCount < 15)
        {

            maxPeriodForAttackSound = 4;

        }
        else if (rhinosAliveCount > 15)
        {

            maxPeriodForAttackSound = 4 * rhinosAliveCount / 15;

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
