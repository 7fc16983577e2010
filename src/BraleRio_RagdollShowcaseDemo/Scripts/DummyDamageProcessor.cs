/// <summary>
/// Minimal damage-taker processor that starts health at 100 and adds nothing extra on damage, death
/// or start.
/// </summary>
public class DummyDamageProcessor : IDamageTakerProcessor
{
	public override float getDefaultInitHealth()
	{
		return 100;
	}

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override void processDeathExtra()
    {
    }

    public override void startExtraProcessing()
    {
    }
}
