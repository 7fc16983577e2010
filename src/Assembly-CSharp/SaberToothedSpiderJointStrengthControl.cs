using UnityEngine;

/// <summary>
/// Every interface member is a no-op, so calls through IJointStrengthControl change nothing here.
/// </summary>
public class SaberToothedSpiderJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
	// The joint strength breaks are executed on the animal class

	private void Awake()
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
