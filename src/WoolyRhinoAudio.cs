/*
 * Supplies the wooly rhino's sounds and their timing. startExtraProcessing fills the base class's
 * idle and attack lists. updatePeriodTimes rescales the static period bounds, shared by all
 * rhinos, from the herd size. processChargeSounds limits a charge sound to one play per interval.
 */
using UnityEngine;


public class WoolyRhinoAudio : IAnimalAudio
{

    /// <summary>
    /// Static bounds shared by every instance; these starting values apply until updatePeriodTimes
    /// first runs.
    /// </summary>
    private static float minPeriodForIdleSound = 3;

    private static float maxPeriodForIdleSound = 6;

    private static float minPeriodForAttackSound = 2;

    private static float maxPeriodForAttackSound = 4;

    public AudioClip idleSound1;

    public AudioClip idleSound2;

    public AudioClip idleSound3;

    public AudioClip attackSound1;

    public AudioClip attackSound2;

    public AudioClip chargeSound;

    float nextTimeToChargeSound;
    float chargeSoundInterval;

    public override void startExtraProcessing()
    {
        idleSounds.Add(idleSound1);

        idleSounds.Add(idleSound2);

        idleSounds.Add(idleSound3);

        attackSounds.Add(attackSound1);

        attackSounds.Add(attackSound2);
    }

    public static void updatePeriodTimes(float rhinosAliveCount)
    {
        // Below 15 rhinos the bounds are fixed at 15–15 s for idle and 4–7 s for attack. Above 15
        // they grow linearly with the count, so 30 rhinos give idle 6–12 s and attack 4–8 s.
        // Exactly 15 leaves the previous values unchanged.
        if (rhinosAliveCount < 15)
        {
            minPeriodForIdleSound = 15.0f;
        }
        else if (rhinosAliveCount > 15)
        {
            minPeriodForIdleSound = (3.0f * rhinosAliveCount) / 15.0f;
        }

        if (rhinosAliveCount < 15)
        {
            maxPeriodForIdleSound = 15.0f;
        }
        else if (rhinosAliveCount > 15)
        {
            maxPeriodForIdleSound = (6.0f * rhinosAliveCount) / 15.0f;
        }

        if (rhinosAliveCount < 15)
        {
            minPeriodForAttackSound = 4.0f;
        }
        else if (rhinosAliveCount > 15)
        {
            minPeriodForAttackSound = (2.0f * rhinosAliveCount) / 15.0f;
        }

        if (rhinosAliveCount < 15)
        {
            maxPeriodForAttackSound = 7.0f;
        }
        else if (rhinosAliveCount > 15)
        {
            maxPeriodForAttackSound = (4.0f * rhinosAliveCount) / 15.0f;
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

    public void processChargeSounds(float inter)
    {
        chargeSoundInterval = inter;
        // nextTimeToChargeSound starts at 0, so the first call after level start plays at once. A
        // new interval only takes effect after the current wait ends.
        if (Time.timeSinceLevelLoad > nextTimeToChargeSound)
        {
            nextTimeToChargeSound = Time.timeSinceLevelLoad + chargeSoundInterval;
            AudioManager.addAudioJob(new AudioJob(chargeSound, transform.position, 0.5f));
        }
    }
}
