/*
 * Supplies tiger sound clips and the time ranges between idle and attack sounds to the
 * IAnimalAudio base. Clips are added to the inherited lists at start. The ranges are static, so
 * one set serves every tiger, and updatePeriodTimes widens them as more tigers are alive.
 */
using UnityEngine;

public class TigerAudio : IAnimalAudio {
    public AudioClip idleSound1, idleSound2, idleSound3, idleSound4, idleSound5;
    public AudioClip attackSound1, attackSound2, attackSound3, attackSound4, attackSound5, attackSound6, attackSound7;

    /// <summary>
    /// These starting values apply only until the first updatePeriodTimes call, which sets 4 to 8 s
    /// for fewer than 15 tigers.
    /// </summary>
    private static float minPeriodForIdleSound = 3f;
    private static float maxPeriodForIdleSound = 6f;

    private static float minPeriodForAttackSound = 2f;
    private static float maxPeriodForAttackSound = 4f;

    public override void startExtraProcessing() {
        // Clips are added in numbered order, so the list index is one less than the field number.
        idleSounds.Add(idleSound1); idleSounds.Add(idleSound2); idleSounds.Add(idleSound3); idleSounds.Add(idleSound4); idleSounds.Add(idleSound5);
        attackSounds.Add(attackSound1); attackSounds.Add(attackSound2); attackSounds.Add(attackSound3); attackSounds.Add(attackSound4); attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6); attackSounds.Add(attackSound7);
    }

    /// <summary>
    /// Below 15 the base ranges are used. Above 15 they scale by count/15, so 30 tigers give idle 8
    /// to 16 s and attack 4 to 8 s. Exactly 15 matches neither branch and leaves the previous
    /// values in place.
    /// </summary>
    public static void updatePeriodTimes(float tigersAliveCount) {
        if (tigersAliveCount < 15f) minPeriodForIdleSound = 4f;
        else if (tigersAliveCount > 15f) minPeriodForIdleSound = 4f * tigersAliveCount / 15f;
        if (tigersAliveCount < 15f) maxPeriodForIdleSound = 8f;
        else if (tigersAliveCount > 15f) maxPeriodForIdleSound = 8f * tigersAliveCount / 15f;

        if (tigersAliveCount < 15f) minPeriodForAttackSound = 2f;
        else if (tigersAliveCount > 15f) minPeriodForAttackSound = 2f * tigersAliveCount / 15f;
        if (tigersAliveCount < 15f) maxPeriodForAttackSound = 4f;
        else if (tigersAliveCount > 15f) maxPeriodForAttackSound = 4f * tigersAliveCount / 15f;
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
