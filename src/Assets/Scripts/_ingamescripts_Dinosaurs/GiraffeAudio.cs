using UnityEngine;

public class GiraffeAudio : IAnimalAudio
{
	private static float minPeriodForIdleSound = 3f;

	private static float maxPeriodForIdleSound = 7f;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	public AudioClip attackSound4;

	public AudioClip attackSound5;

	private static float minPeriodForAttackSound = 2f;

	private static float maxPeriodForAttackSound = 4f;

	/// <summary>
	/// Only attack clips are registered; no idle clips are added.
	/// </summary>
	public override void startExtraProcessing()
	{
		attackSounds.Add(attackSound1);
		attackSounds.Add(attackSound2);
		attackSounds.Add(attackSound3);
		attackSounds.Add(attackSound4);
		attackSounds.Add(attackSound5);
	}

	/// <summary>
	/// Below 15 the base periods are kept; from 15 on each period scales by count/15. At 15 the
	/// result equals the base, and 30 giraffes give idle periods of 6 to 14 and attack periods of 4
	/// to 8.
	/// </summary>
	public static void updatePeriodTimes(float aliveCount)
	{
		if (aliveCount < 15f)
		{
			minPeriodForIdleSound = 3f;
		}
		else
		{
			minPeriodForIdleSound = 3f * aliveCount / 15f;
		}
		if (aliveCount < 15f)
		{
			maxPeriodForIdleSound = 7f;
		}
		else
		{
			maxPeriodForIdleSound = 7f * aliveCount / 15f;
		}
		if (aliveCount < 15f)
		{
			minPeriodForAttackSound = 2f;
		}
		else
		{
			minPeriodForAttackSound = 2f * aliveCount / 15f;
		}
		if (aliveCount < 15f)
		{
			maxPeriodForAttackSound = 4f;
		}
		else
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
