/*
 * Damage handler for one pair of legs: it starts them at 150 health and, when they die, has the
 * shared JointStrengthControl make the front or hind legs permanently limp, depending on
 * isFrontLegs.
 */
using UnityEngine;

public class LegsDamageProcessor : IDamageTakerProcessor
{
    public JointStrengthControl jointStrengthControl;
    public bool isFrontLegs;

    public override float getDefaultInitHealth()
    {
        return 150f;
    }

    public override void startExtraProcessing()
    {
    }

    public override void processDamageExtraExtra(float damage)
    {
    }

    public override void processDeathExtra()
    {
        if (isFrontLegs)
        {
            jointStrengthControl.breakFrontLegs();
        }
        else
        {
            jointStrengthControl.breakHindLegs();
        }
    }
}
