/*
 * Fills the IAnimalAudio base lists with seven idle clips and seven attack clips, and reports the
 * minimum and maximum gaps between sounds. The four period values are static. A single call to
 * updatePeriodTimes, made by WaterBuffalo whenever its alive count changes, therefore applies to
 * every buffalo at once and stretches the gaps as the herd grows.
 */
using UnityEngine;
public class WaterBuffaloAudio : IAnimalAudio {
    private static float minPeriodForIdleSound = 3, maxPeriodForIdleSound = 6, minPeriodForAttackSound = 2, maxPeriodForAttackSound = 4;
    public AudioClip idleSound1, idleSound2, idleSound3, idleSound4, idleSound5, idleSound6, idleSound7;
    public AudioClip attackSound1, attackSound2, attackSound3, attackSound4, attackSound5, attackSound6, attackSound7;

    /// <summary>
    /// Clips go into the base lists in numbered order.
    /// </summary>
    public override void startExtraProcessing() {
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        idleSounds.Add(idleSound4);
        idleSounds.Add(idleSound5);
        idleSounds.Add(idleSound6);
        idleSounds.Add(idleSound7);

        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
        attackSounds.Add(attackSound4);
        attackSounds.Add(attackSound5);
        attackSounds.Add(attackSound6);
        attackSounds.Add(attackSound7);
    }

    /// <summary>
    /// Below 15 alive, the idle gap is 3 to 6 seconds; above 15, both ends scale by count/15, so 30
    /// alive gives 6 to 12. Attack gaps are 2 to 4 below 25 and scale by count/25 above it, so 50
    /// alive gives 4 to 8. At exactly 15 or 25, neither branch runs and the previous values stay.
    /// </summary>
    public static void updatePeriodTimes(float waterBuffalosAliveCount)
    {
        if (waterBuffalosAliveCount < 15) {
            minPeriodForIdleSound = 3;
        }
        else if (waterBuffalosAliveCount > 15) {
            minPeriodForIdleSound = 3 * waterBuffalosAliveCount / 15;
        }
        if (waterBuffalosAliveCount < 15) {
            maxPeriodForIdleSound = 6;
        }
        else if (waterBuffalosAliveCount > 15) {
            maxPeriodForIdleSound = 6 * waterBuffalosAliveCount / 15;
        }

        if (waterBuffalosAliveCount < 25) {
            minPeriodForAttackSound = 2;
        }
        else if (waterBuffalosAliveCount > 25) {
            minPeriodForAttackSound = 2 * waterBuffalosAliveCount / 25;
        }

        if (waterBuffalosAliveCount < 25) {
            maxPeriodForAttackSound = 4;
        }
        else if (waterBuffalosAliveCount > 25) {
            maxPeriodForAttackSound = 4 * waterBuffalosAliveCount / 25;
        }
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
