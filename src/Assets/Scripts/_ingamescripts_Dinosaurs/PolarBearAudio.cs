using UnityEngine;

public class PolarBearAudio : IAnimalAudio
{
	public AudioClip idleSound1;

	public AudioClip idleSound2;

	public AudioClip idleSound3;

	public AudioClip idleSound4;

	public AudioClip idleSound5;

	public AudioClip idleSound6;

	/// <summary>
	/// Static, so one update changes the timing for all instances.
	/// </summary>
	private static float minPeriodForIdleSound = 3f;

	private static float maxPeriodForIdleSound = 7f;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	public AudioClip attackSound4;

	public AudioClip attackSound5;

	public AudioClip attackSound6;

	private static float minPeriodForAttackSound = 3f;

	private static float maxPeriodForAttackSound = 5f;

	/// <summary>
	/// Adds six idle and six attack clips in inspector order, with no null check on any of them.
	/// </summary>
	public override void startExtraProcessing()
	{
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
	/// The base ranges are 3 to 7 for idle and 3 to 5 for attack. From 15 bears on each value
	/// scales by count/15, so 45 bears give idle periods of 9 to 21 and attack periods of 9 to 15.
	/// </summary>
	public static void updatePeriodTimes(float polarBearsAliveCount)
	{
		if (polarBearsAliveCount < 15f)
		{
			minPeriodForIdleSound = 3f;
		}
		else
		{
			minPeriodForIdleSound = 3f * polarBearsAliveCount / 15f;
		}
		if (polarBearsAliveCount < 15f)
		{
			maxPeriodForIdleSound = 7f;
		}
		else
		{
			maxPeriodForIdleSound = 7f * polarBearsAliveCount / 15f;
		}
		if (polarBearsAliveCount < 15f)
		{
			minPeriodForAttackSound = 3f;
		}
		else
		{
			minPeriodForAttackSound = 3f * polarBearsAliveCount / 15f;
		}
		if (polarBearsAliveCount < 15f)
		{
			maxPeriodForAttackSound = 5f;
		}
		else
		{
			maxPeriodForAttackSound = 5f * polarBearsAliveCount / 15f;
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
