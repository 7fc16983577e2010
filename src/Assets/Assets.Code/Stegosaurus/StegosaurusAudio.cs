/*
 * Holds the stegosaurus attack clips and sound-period ranges. The ranges are static, so one
 * updatePeriodTimes call from Stegosaurus changes them for every instance, and the getters pass
 * them to the IAnimalAudio base.
 */
using UnityEngine;

public class StegosaurusAudio : IAnimalAudio
{
  private static float minPeriodForIdleSound = 3f;
  private static float maxPeriodForIdleSound = 7f;
  private static float minPeriodForAttackSound = 2f;
  private static float maxPeriodForAttackSound = 4f;
  public AudioClip attackSound1;
  public AudioClip attackSound2;
  public AudioClip attackSound3;
  public AudioClip attackSound4;

  public override void startExtraProcessing()
  {
    // Adds the four clips in a fixed order to attackSounds, which comes from the base class.
    attackSounds.Add(attackSound1);
    attackSounds.Add(attackSound2);
    attackSounds.Add(attackSound3);
    attackSounds.Add(attackSound4);
  }

  public static void updatePeriodTimes(float aliveCount)
  {
    // Below 5 alive the fixed ranges apply; from 5 up each bound grows in proportion to the count.
    // Example: 10 alive gives idle 6 to 14 s and attack 4 to 8 s. At exactly 5 the formula gives
    // the fixed values, so there is no jump.
    if (aliveCount < 5f)
      StegosaurusAudio.minPeriodForIdleSound = 3f;
    else
      StegosaurusAudio.minPeriodForIdleSound = 3f * aliveCount / 5f;
    if (aliveCount < 5f)
      StegosaurusAudio.maxPeriodForIdleSound = 7f;
    else
      StegosaurusAudio.maxPeriodForIdleSound = 7f * aliveCount / 5f;
    if (aliveCount < 5f)
      StegosaurusAudio.minPeriodForAttackSound = 2f;
    else
      StegosaurusAudio.minPeriodForAttackSound = 2f * aliveCount / 5f;
    if (aliveCount < 5f)
      StegosaurusAudio.maxPeriodForAttackSound = 4f;
    else
      StegosaurusAudio.maxPeriodForAttackSound = 4f * aliveCount / 5f;
  }

  public override float getMinPeriodForIdleSound() => StegosaurusAudio.minPeriodForIdleSound;

  public override float getMaxPeriodForIdleSound() => StegosaurusAudio.maxPeriodForIdleSound;

  public override float getMinPeriodForAttackSound() => StegosaurusAudio.minPeriodForAttackSound;

  public override float getMaxPeriodForAttackSound() => StegosaurusAudio.maxPeriodForAttackSound;
}
