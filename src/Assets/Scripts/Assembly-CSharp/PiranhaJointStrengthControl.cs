/*
 * Implements the joint strength interface with empty methods, so calls through it leave the
 * piranha's joints unchanged.
 */
using UnityEngine;

public class PiranhaJointStrengthControl : MonoBehaviour, IJointStrengthControl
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
