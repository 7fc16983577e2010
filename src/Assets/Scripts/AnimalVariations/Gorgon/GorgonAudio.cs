/*
 * Supplies Gorgon sound clips and sound periods that stretch as more Gorgons are alive. The
 * periods are static, so updatePeriodTimes, which Gorgon calls on each count change, affects every
 * instance.
 */
using UnityEngine;

public class GorgonAudio : IAnimalAudio {

	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	public AudioClip attackSound4;
	private static float minPeriodForIdleSound = 3;
	private static float maxPeriodForIdleSound = 7;
	private static float minPeriodForAttackSound = 2;
	private static float maxPeriodForAttackSound = 4;

	public override void startExtraProcessing() {
		// Each call appends the four clips to the inherited attackSounds list.
		attackSounds.Add(attackSound1);
		attackSounds.Add(attackSound2);
		attackSounds.Add(attackSound3);
		attackSounds.Add(attackSound4);
	}

	/// <summary>
	/// Below 15 alive, the periods stay at their defaults. From 15 up, each default scales by
	/// aliveCount / 15, so the change is continuous at 15. For example, 30 alive gives idle 6–14 s
	/// and attack 4–8 s.
	/// </summary>
	public static void updatePeriodTimes(float aliveCount) {
		if (aliveCount < 15) {
			minPeriodForIdleSound = 3;
		} else {
			minPeriodForIdleSound = (3 * aliveCount) / 15;
		}
		if (aliveCount < 15) {
			maxPeriodForIdleSound = 7;
		} else {
			maxPeriodForIdleSound = (7 * aliveCount) / 15;
		}
		if (aliveCount < 15) {
			minPeriodForAttackSound = 2;
		} else {
			minPeriodForAttackSound = (2 * aliveCount) / 15;
		}
		if (aliveCount < 15) {
			maxPeriodForAttackSound = 4;
		} else {
			maxPeriodForAttackSound = (4 * aliveCount) / 15;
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
