using UnityEngine;

/// <summary>
/// Registers three idle clips and three attack clips with the base lists. The period fields are
/// static, so every instance plays on the same timing, which defaults to idle 3–6 s and attack 2–4
/// s.
/// </summary>
public class DaeoAudio : IAnimalAudio {
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioClip idleSound3;
    public AudioClip attackSound1;
    public AudioClip attackSound2;
    public AudioClip attackSound3;

    //aggregate control over sound playing of all wild boars
    private static float minPeriodForIdleSound = 3f;
    private static float maxPeriodForIdleSound = 6f;
    private static float minPeriodForAttackSound = 2f;
    private static float maxPeriodForAttackSound = 4f;

    public override void startExtraProcessing() {
        idleSounds.Add(idleSound1);
        idleSounds.Add(idleSound2);
        idleSounds.Add(idleSound3);
        attackSounds.Add(attackSound1);
        attackSounds.Add(attackSound2);
        attackSounds.Add(attackSound3);
    }
    
    //adjust the playing time range of all the animal sounds based on the total number of alive wildboars
    public static void updatePeriodTimes(float wildBoarsAliveCount) {
        // Below 15 alive, idle uses 3–6 s; below 25, attack uses 4–6 s. Above those thresholds the
        // periods grow linearly. Example: 30 alive → idle 6–12 s, attack 2.4–4.8 s.
        if (wildBoarsAliveCount < 15f) minPeriodForIdleSound = 3f;
        else if (wildBoarsAliveCount > 15f) minPeriodForIdleSound = 3f * wildBoarsAliveCount / 15f;
        if (wildBoarsAliveCount < 15f) maxPeriodForIdleSound = 6f;
        else if (wildBoarsAliveCount > 15f) maxPeriodForIdleSound = 6f * wildBoarsAliveCount / 15f;
        if (wildBoarsAliveCount < 25f) minPeriodForAttackSound = 4f;
        else if (wildBoarsAliveCount > 25f) minPeriodForAttackSound = 2f * wildBoarsAliveCount / 25f;
        if (wildBoarsAliveCount < 25f) maxPeriodForAttackSound = 6f;
        else if (wildBoarsAliveCount > 25f) maxPeriodForAttackSound = 4f * wildBoarsAliveCount / 25f;
        
    }

    //we need to correctly override these functions, because the wild boar volume control is performed through these values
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
