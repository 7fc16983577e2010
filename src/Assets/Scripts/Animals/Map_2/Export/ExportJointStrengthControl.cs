/*
 * Supplies the IJointStrengthControl that Export hands out and calls on a bite; every method body
 * is empty, so these calls change no joints.
 */
using UnityEngine;

public class ExportJointStrengthControl : MonoBehaviour, IJointStrengthControl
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
