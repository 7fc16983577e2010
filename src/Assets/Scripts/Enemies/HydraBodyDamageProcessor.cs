/*
 * Passes damage taken on the hydra's body on to its five head damage processors in equal fifths,
 * with a very large default health.
 */
using UnityEngine;

public class HydraBodyDamageProcessor : IDamageTakerProcessor
{
	public HydraNewDamageProcessor left2HeadDamageProcessor;

	public HydraNewDamageProcessor left1HeadDamageProcessor;

	public HydraNewDamageProcessor middleHeadDamageProcessor;

	public HydraNewDamageProcessor right1HeadDamageProcessor;

	public HydraNewDamageProcessor right2HeadDamageProcessor;

	public override float getDefaultInitHealth()
	{
		return 5000000000000f;
	}

	public override void startExtraProcessing()
	{
	}

	public override void processDamageExtraExtra(float damage)
	{
		// Each head gets one fifth, e.g. 100 damage gives 20 to each of the five; all five
		// references must be assigned.
		this.left2HeadDamageProcessor.processDamageExtra(damage / 5f);
		this.left1HeadDamageProcessor.processDamageExtra(damage / 5f);
		this.middleHeadDamageProcessor.processDamageExtra(damage / 5f);
		this.right1HeadDamageProcessor.processDamageExtra(damage / 5f);
		this.right2HeadDamageProcessor.processDamageExtra(damage / 5f);
	}

	public override void processDeath()
	{
	}

	public override void processDeathExtra()
	{
	}
}
