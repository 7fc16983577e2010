/*
 * Registers the idle and attack clips in the inherited idleSounds and attackSounds lists and
 * returns the timing ranges through overrides. A separate slam sound is throttled here. The ranges
 * are static, so one updatePeriodTimes call sets them for every instance.
 */
using UnityEngine;

public class ElephantMAAudio : IAnimalAudio
{
	public AudioClip idleSound1;

	public AudioClip attackSound1;

	public AudioClip attackSound2;

	public AudioClip attackSound3;

	public AudioClip attackSoundJT;

	private static float minPeriodForIdleSound = 3f;

	private static float maxPeriodForIdleSound = 7f;

	private static float minPeriodForAttackSound = 3f;

	private static float maxPeriodForAttackSound = 5f;

	private float nextTimeToSoundJT;

	public override void startExtraProcessing()
	{
		idleSounds.Add(idleSound1);
		attackSounds.Add(attackSound1);
		attackSounds.Add(attackSound2);
		attackSounds.Add(attackSound3);
		nextTimeToSoundJT = 0f;
	}

	/// <summary>
	/// Above 15 alive the ranges grow linearly, so 30 gives idle 6–14 s and attack 6–10 s. Below 15
	/// they are fixed at idle 3–7 s and attack 7–9 s. At exactly 15 they keep their previous
	/// values.
	/// </summary>
	public static void updatePeriodTimes(float elephantsAliveCount)
	{
		if (elephantsAliveCount < 15f) {
			minPeriodForIdleSound = 3f;
		}
		else if (elephantsAliveCount > 15f) {
			minPeriodForIdleSound = 3f * elephantsAliveCount / 15f;
		}
		if (elephantsAliveCount < 15f) {
			maxPeriodForIdleSound = 7f;
		}
		else if (elephantsAliveCount > 15f) {
			maxPeriodForIdleSound = 7f * elephantsAliveCount / 15f;
		}
		if (elephantsAliveCount < 15f) {
			minPeriodForAttackSound = 7f;
		}
		else if (elephantsAliveCount > 15f) {
			minPeriodForAttackSound = 3f * elephantsAliveCount / 15f;
		}
		if (elephantsAliveCount < 15f) {
			maxPeriodForAttackSound = 9f;
		}
		else if (elephantsAliveCount > 15f) {
			maxPeriodForAttackSound = 5f * elephantsAliveCount / 15f;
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

	public void processJTSound()
	{
		// Plays at most once every 8 s. nextTimeToSoundJT starts at 0, so the first call after
		// load plays it.
		if (Time.timeSinceLevelLoad > nextTimeToSoundJT) {
			nextTimeToSoundJT = Time.timeSinceLevelLoad + 8f;
			AudioManager.addAudioJob(new AudioJob(attackSoundJT, transform.position, 1f));
		}
	}
}
