/*
 * Supplies three idle clips and one attack clip to the IAnimalAudio base and reports sound
 * intervals that lengthen as more Terrors are alive. The interval bounds are static, so each
 * alive-count change from Terror retunes every instance together.
 */
using UnityEngine;

public class TerrorAudio : IAnimalAudio
{
	#region Define class`s fields
	/// <summary>
	/// These starting values hold until the first updatePeriodTimes call, which sets the attack
	/// range to 1–2 s for counts under 5.
	/// </summary>
	private static float minPeriodForIdleSound = 3;
    private static float maxPeriodForIdleSound = 7;
    private static float minPeriodForAttackSound = 2.5f;
    private static float maxPeriodForAttackSound = 4;

    public AudioClip idleSound1, idleSound2, idleSound3;
    public AudioClip attackSound1;
    #endregion

    public override void startExtraProcessing()
    {
	    attackSounds.Add(attackSound1);

	    idleSounds.Add(idleSound1);
	    idleSounds.Add(idleSound2);
	    idleSounds.Add(idleSound3);
    }

    /// <summary>
    /// Below 5 alive, the ranges are fixed at 3–7 s for idle and 1–2 s for attack. From 5 on, each
    /// bound scales by aliveCount / 5, so 10 alive gives 6–14 s idle and 2–4 s attack.
    /// </summary>
    public static void updatePeriodTimes(float aliveCount)
    {
	    if (aliveCount < 5)
		    minPeriodForIdleSound = 3;
	    else
		    minPeriodForIdleSound = 3 * aliveCount / 5;

	    if (aliveCount < 5)
		    maxPeriodForIdleSound = 7;
	    else
		    maxPeriodForIdleSound = 7 * aliveCount / 5;

	    if (aliveCount < 5)
		    minPeriodForAttackSound = 1;
	    else
		    minPeriodForAttackSound = 1 * aliveCount / 5;

	    if (aliveCount < 5)
		    maxPeriodForAttackSound = 2;
	    else
		    maxPeriodForAttackSound = 2 * aliveCount / 5;
    }

    #region Implement abstract menods that have been left from the parent class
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
    #endregion
}
