/*
 * Supplies three attack clips and the idle and attack sound periods for Pteranodons. The periods
 * are static, so every instance reads the same values, and Pteranodon rescales them through
 * updatePeriodTimes whenever its alive count changes.
 */
using UnityEngine;

public class PteranodonAudio : IAnimalAudio
{
	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	private static float minPeriodForIdleSound = 3f;

	private static float maxPeriodForIdleSound = 7f;

	private static float minPeriodForAttackSound = 2.5f;

	private static float maxPeriodForAttackSound = 4f;

	public override void startExtraProcessing()
	{
		attackSounds.Add(attackSound1);
		attackSounds.Add(attackSound2);
		attackSounds.Add(attackSound3);
	}

	public static void updatePeriodTimes(float aliveCount)
	{
		// Below 5 alive the base periods apply. From 5 up, each bound is multiplied by aliveCount
		// / 5, so with 10 alive the idle sound waits 6 to 14 seconds and the attack sound 5 to 8,
		// which keeps a large flock from overlapping too much.
		if (aliveCount < 5f)
		{
			minPeriodForIdleSound = 3f;
		}
		else
		{
			minPeriodForIdleSound = 3f * aliveCount / 5f;
		}
		if (aliveCount < 5f)
		{
			maxPeriodForIdleSound = 7f;
		}
		else
		{
			maxPeriodForIdleSound = 7f * aliveCount / 5f;
		}
		if (aliveCount < 5f)
		{
			minPeriodForAttackSound = 2.5f;
		}
		else
		{
			minPeriodForAttackSound = 2.5f * aliveCount / 5f;
		}
		if (aliveCount < 5f)
		{
			maxPeriodForAttackSound = 4f;
		}
		else
		{
			maxPeriodForAttackSound = 4f * aliveCount / 5f;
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
