/*
 * Supplies gorilla idle and attack sound clips and the random period ranges between them to the
 * shared animal audio base. On start it adds six idle and six attack clips to the base lists in
 * field order. The period bounds are static, so every gorilla shares them. `KnockoutArtistGorilla`
 * recomputes them through `updatePeriodTimes` whenever its alive count changes, stretching the
 * periods once more than 15 gorillas are alive.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class KnockoutArtistGorillaAudio : IAnimalAudio
{
    /// <summary>
    /// Static bounds in seconds, shared by every instance. The getters below return their current
    /// values.
    /// </summary>
    private static float minPeriodForIdleSound = 3f;
    private static float maxPeriodForIdleSound = 7f;

    private static float minPeriodForAttackSound = 2f;
    private static float maxPeriodForAttackSound = 4f;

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
        // Clips are added in order 1 to 6. A clip field left unassigned is still added to the
        // list.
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
    /// Each bound is its base value below 15 alive and scales by count/15 above it. For example, 30
    /// alive gives idle sounds 6 to 14 s and attack sounds 4 to 8 s.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
        // At exactly 15 no branch runs, so every bound keeps its previous value.
        if (aliveCount < 15)
        {
            minPeriodForIdleSound = 3f;
        }
        else if (aliveCount > 15)
        {
            minPeriodForIdleSound = 3f * aliveCount / 15f;
        }

        if (aliveCount < 15)
        {
            maxPeriodForIdleSound = 7f;
        }
        else if (aliveCount > 15)
        {
            maxPeriodForIdleSound = 7f * aliveCount / 15f;
        }

        if (aliveCount < 15)
        {
            minPeriodForAttackSound = 2f;
        }
        else if (aliveCount > 15)
        {
            minPeriodForAttackSound = 2f * aliveCount / 15f;
        }

        if (aliveCount < 15)
        {
            maxPeriodForAttackSound = 4f;
        }
        else if (aliveCount > 15)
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
