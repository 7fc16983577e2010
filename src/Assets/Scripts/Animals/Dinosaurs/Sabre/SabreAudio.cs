/*
 * Supplies the clip lists and timing windows for idle and attack sounds. startExtraProcessing
 * copies the inspector clips into the inherited idleSounds and attackSounds lists. The window
 * bounds are static fields, so a single updatePeriodTimes call rescales them for every instance at
 * once, based on how many tigers are alive.
 */
using UnityEngine;

public class SabreAudio : IAnimalAudio 
{
	/// <summary>
	/// These are the starting values. Before updatePeriodTimes first runs, the idle window is 3 to
	/// 6 seconds. A call with fewer than 15 tigers changes it to 4 to 8.
	/// </summary>
	private static float minPeriodForIdleSound = 3.0f;
	private static float maxPeriodForIdleSound = 6.0f;
	private static float minPeriodForAttackSound = 2.0f;
	private static float maxPeriodForAttackSound = 4.0f;

	public AudioClip idleSound1;
	public AudioClip idleSound2;
	public AudioClip idleSound3;
	public AudioClip idleSound4;
	public AudioClip idleSound5;
	public AudioClip attackSound1;
	public AudioClip attackSound2;
	public AudioClip attackSound3;
	
	public override void startExtraProcessing()
	{
		// Each slot is added whether or not a clip is assigned.
		idleSounds.Add (idleSound1);
		idleSounds.Add (idleSound2);
		idleSounds.Add (idleSound3);
		idleSounds.Add (idleSound4);
		idleSounds.Add (idleSound5);
		
		attackSounds.Add (attackSound1);
		attackSounds.Add (attackSound2);
		attackSounds.Add (attackSound3);
	}

	/* Sounds are spaced further apart when many 
	  tigers are alive */
	public static void updatePeriodTimes(float tigersAliveCount)
	{
		// A count of exactly 15 matches neither branch, so each window keeps its current value.
		// Above 15, every bound grows in proportion: 30 tigers gives idle 8 to 16 s and attack 4
		// to 8 s.
		if (tigersAliveCount < 15)
			minPeriodForIdleSound = 4.0f;
		else if (tigersAliveCount > 15)
			minPeriodForIdleSound = 4.0f * tigersAliveCount / 15.0f;

		if (tigersAliveCount < 15)
			maxPeriodForIdleSound = 8.0f;
		else if (tigersAliveCount > 15)
			maxPeriodForIdleSound = 8.0f * tigersAliveCount / 15.0f;

		if (tigersAliveCount < 15)
			minPeriodForAttackSound = 2.0f;
		else if (tigersAliveCount > 15)
			minPeriodForAttackSound = 2.0f * tigersAliveCount / 15.0f;

		if (tigersAliveCount < 15)
			maxPeriodForAttackSound = 4.0f;
		else if (tigersAliveCount > 15)
			maxPeriodForAttackSound = 4.0f * tigersAliveCount / 15.0f;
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
