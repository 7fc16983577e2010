/*
 * Satisfies the joint strength interface with no-ops, so limb break and restore requests change
 * nothing.
 */
using UnityEngine;

public class SalmonJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
    public void breakAllLimbs()
    {

    }

    public void breakLimbsTemporarily()
    {

    }

    public void restoreLimbsStrength()
    {

    }

    public void restoreLimbsStrengthPartial()
    {

    }
}
