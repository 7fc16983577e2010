/*
 * Meets the joint-strength interface with empty methods, so for this aircraft every break or
 * restore call does nothing.
 */
using UnityEngine;

public class RoboticML3AircrafJointStrenthControl : MonoBehaviour, IJointStrengthControl
{
    void Awake()
    {
    }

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
