/// <summary>
/// Implementers accept a float multiplier to apply to their damage.
/// </summary>
public interface AnimDamageOverride
{
    void applyDamageMultiplier(float multiplier);
}
