/// <summary>
/// Declares four parameterless void methods for breaking and restoring limbs.
/// </summary>
public interface IJointStrengthControl
{
    void breakLimbsTemporarily();
    void restoreLimbsStrength();
    void restoreLimbsStrengthPartial();
    void breakAllLimbs();
}
