/// <summary>
/// Sets this character's joint drive presets, all with the same 10000000 force cap, so spring and
/// damper alone set stiffness. Legs are stiffest (spring 10000, damper 100), then partial strength
/// at 200, spine at 100, arms at 25 and neck at 10. Temporary break and death both use a nearly
/// limp spring 1 and damper 0.5.
/// </summary>
public class SuicideSueJointStrengthControl : HumanJointStrengthControl
{
    protected override void initJointDrives()
    {
        //arms
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 25f;
        armsNormalStrength.positionDamper = 2f;

        //legs
        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 10000;
        legsNormalStrength.positionDamper = 100;


        //spine
        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 100f;
        spineNormalStrength.positionDamper = 5;

        //neck
        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 10;
        headNormalStrength.positionDamper = 0.5f;

        //partial
        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200f;
        partialStrength.positionDamper = 10;

        //break a joint temporarily
        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 1;
        tempBreakStrength.positionDamper = 0.5f;

        //break a joint at death
        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 1;
        deadStrength.positionDamper = 0.5f;
    }
}
