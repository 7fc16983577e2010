/*
 * Supplies the sound clips and sound timing used through the IAnimalAudio base. The five attack
 * clips are added to the inherited attackSounds list at start. The period bounds are statics
 * shared by all instances and rescaled by how many are alive.
 */
using UnityEngine;

public class AllosaurusAudio : IAnimalAudio
{
		public AudioClip attackSound1;
		public AudioClip attackSound2;
		public AudioClip attackSound3;
		public AudioClip attackSound4;
		public AudioClip attackSound5;

		private static float minPeriodForIdleSound = 3;
		private static float maxPeriodForIdleSound = 7;

		private static float minPeriodForAttackSound = 2;
		private static float maxPeriodForAttackSound = 4;

    public override void startExtraProcessing()
    {
				attackSounds.Add(attackSound1);
				attackSounds.Add(attackSound2);
				attackSounds.Add(attackSound3);
				attackSounds.Add(attackSound4);
				attackSounds.Add(attackSound5);
    }

		/// <summary>
		/// Below 9 alive, the periods keep their base values; from 9 up they grow in proportion to
		/// count / 9. For example, 18 alive gives idle periods of 6 to 14 and attack periods of 4
		/// to 8, which thins out overlapping sounds.
		/// </summary>
		public static void updatePeriodTimes(float aliveCount)
		{
			if (aliveCount < 9f)
					minPeriodForIdleSound = 3;
			else
					minPeriodForIdleSound = 3f * aliveCount / 9f;

			if (aliveCount < 9f)
					maxPeriodForIdleSound = 7;
			else
					maxPeriodForIdleSound = 7f * aliveCount / 9f;

			if (aliveCount < 9f)
					minPeriodForAttackSound = 2;
			else
					minPeriodForAttackSound = 2f * aliveCount / 9f;

			if (aliveCount < 9f)
					maxPeriodForAttackSound = 4;
			else
					maxPeriodForAttackSound = 4f * aliveCount / 9f;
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
