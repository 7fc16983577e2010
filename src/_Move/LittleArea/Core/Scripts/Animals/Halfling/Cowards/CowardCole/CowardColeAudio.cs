/*
 * Serves the idle and attack sound timing ranges for this creature and holds its idle and attack
 * clips. The four period fields are static, so every instance shares one set of values.
 * updatePeriodTimes rescales all four from an alive count, and the four getters return whatever
 * values are current.
 */
using UnityEngine;

public class CowardColeAudio : IAnimalAudio
{
	private static float minPeriodForIdleSound = 3f;

	private static float maxPeriodForIdleSound = 7f;

	private static float minPeriodForAttackSound = 2f;

	private static float maxPeriodForAttackSound = 4f;

	public AudioClip idleSound1;

	public AudioClip idleSound2;

	public AudioClip idleSound3;

	public AudioClip idleSound4;

	public AudioClip idleSound5;

	public AudioClip idleSound6;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	public AudioClip attackSound4;

	public AudioClip attackSound5;

	public AudioClip attackSound6;

	public override void startExtraProcessing()
	{
	}

	/// <summary>
	/// Below 15, each range resets to its base value. Above 15, each grows in proportion: 30 alive
	/// gives idle 6 to 14 and attack 4 to 8. A count of exactly 15 matches neither branch, so the
	/// previous values stay.
	/// </summary>
	public static void updatePeriodTimes(float aliveCount)
	{
		if (aliveCount < 15f)
		{
			CowardColeAudio.minPeriodForIdleSound = 3f;
		}
		else if (aliveCount > 15f)
		{
			CowardColeAudio.minPeriodForIdleSound = 3f * aliveCount / 15f;
		}
		if (aliveCount < 15f)
		{
			CowardColeAudio.maxPeriodForIdleSound = 7f;
		}
		else if (aliveCount > 15f)
		{
			CowardColeAudio.maxPeriodForIdleSound = 7f * aliveCount / 15f;
		}
		if (aliveCount < 15f)
		{
			CowardColeAudio.minPeriodForAttackSound = 2f;
		}
		else if (aliveCount > 15f)
		{
			CowardColeAudio.minPeriodForAttackSound = 2f * aliveCount / 15f;
		}
		if (aliveCount < 15f)
		{
			CowardColeAudio.maxPeriodForAttackSound = 4f;
		}
		else if (aliveCount > 15f)
		{
			CowardColeAudio.maxPeriodForAttackSound = 4f * aliveCount / 15f;
		}
	}

	public override float getMinPeriodForIdleSound()
	{
		return CowardColeAudio.minPeriodForIdleSound;
	}

	public override float getMaxPeriodForIdleSound()
	{
		return CowardColeAudio.maxPeriodForIdleSound;
	}

	public override float getMinPeriodForAttackSound()
	{
		return CowardColeAudio.minPeriodForAttackSound;
	}

	public override float getMaxPeriodForAttackSound()
	{
		return CowardColeAudio.maxPeriodForAttackSound;
	}
}
