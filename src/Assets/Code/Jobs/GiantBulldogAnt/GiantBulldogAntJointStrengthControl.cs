/*
 * Satisfies IJointStrengthControl for the ant with empty methods, so calls made through
 * GiantBulldogAnt.getJointStrengthControl change no joint.
 */
using UnityEngine;

public class GiantBulldogAntJointStrengthControl : MonoBehaviour, IJointStrengthControl
{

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
