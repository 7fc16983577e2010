/*
 * Supplies the Paraceratherium's idle and attack clips to the shared animal audio base and reports
 * how far apart those sounds are played. The periods are static, so every instance uses the same
 * values. Paraceratherium changes them through updatePeriodTimes whenever its alive count changes.
 */
using UnityEngine;

public class ParaceratheriumAudio : IAnimalAudio {
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioClip idleSound3;
    public AudioClip idleSound4;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;
    public AudioClip attackSound4;

    public override void startExtraProcessing() {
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
    /// Starting values only; the first updatePeriodTimes call replaces them.
    /// </summary>
    private static float minPeriodForIdleSound = 8;
    private static float maxPeriodForIdleSound = 10;

    private static float minPeriodForAttackSound = 3.5f;
    private static float maxPeriodForAttackSound = 5;

    /// <summary>
    /// Below 15 alive the periods are fixed. From 15 up they grow in proportion to the count, for
    /// example 30 alive gives idle 10 to 16 and attack 7 to 10 seconds, thinning out sounds in
    /// crowds.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount) {
       if (aliveCount < 15)
            minPeriodForIdleSound = 5;
        else
            minPeriodForIdleSound = 5 * aliveCount / 15f;

        if (aliveCount < 15)
            maxPeriodForIdleSound = 8;
        else
            maxPeriodForIdleSound = 8 * aliveCount / 15f;

        if (aliveCount < 15)
            minPeriodForAttackSound = 3.5f;
        else
            minPeriodForAttackSound = 3.5f * aliveCount / 15f;

        if (aliveCount < 15)
            maxPeriodForAttackSound = 5f;
        else
            maxPeriodForAttackSound = 5f * aliveCount / 15f;
    }

    public override float getMinPeriodForIdleSound() {
        return minPeriodForIdleSound;
    }

    public override float getMaxPeriodForIdleSound() {
        return maxPeriodForIdleSound;
    }

    public override float getMinPeriodForAttackSound() {
        return minPeriodForAttackSound;
    }

    public override float getMaxPeriodForAttackSound() {
        return maxPeriodForAttackSound;
    }
}
