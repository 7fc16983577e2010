/*
 * Sets how often flying bugs make idle and attack sounds. The periods are static, so every
 * instance shares them, and from five bugs upward they stretch with the count so the group's total
 * sound rate stays roughly constant.
 */
using UnityEngine;

public class FlyingBugAudio : IAnimalAudio
{

	private static float minPeriodForIdleSound = 3.0F; //min: 3 max 7
	private static float maxPeriodForIdleSound = 7.0F;

	private static float minPeriodForAttackSound = 2.5F;
	private static float maxPeriodForAttackSound = 4.0F;

	public AudioClip attackSound1;

	public override void startExtraProcessing()
	{
		// Adds the single attack clip to the inherited list.
		attackSounds.Add(attackSound1);
	}

	/// <summary>
	/// Below 5 living bugs the base periods apply. From 5 up, each bound scales by count / 5, so 10
	/// bugs give idle 6–14 s and attack 5–8 s.
	/// </summary>
	public static void updatePeriodTimes(float aliveCount)
	{
		if (aliveCount < 5)
		{
			minPeriodForIdleSound = 3f;
		}
		else
		{
			minPeriodForIdleSound = 3f * aliveCount / 5f;
		}

		if (aliveCount < 5)
		{
			maxPeriodForIdleSound = 7f;
		}
		else
		{
			maxPeriodForIdleSound = 7f * aliveCount / 5f;
		}

		if (aliveCount < 5)
		{
			minPeriodForAttackSound = 2.5f;
		}
		else
		{
			minPeriodForAttackSound = 2.5f * aliveCount / 5f;
		}

		if (aliveCount < 5)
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
