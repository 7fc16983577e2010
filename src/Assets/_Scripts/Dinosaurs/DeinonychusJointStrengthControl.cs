/// <summary>
/// Fills in the joint drive presets for a Deinonychus through initJointDrives. Every preset shares
/// a maximumForce of 1e7. Legs are stiffest at spring 50000 and damper 500. Spine and partial match
/// at 20000/1000. Tail, head-neck and arms are soft, and tempBreak equals arms at 100/10. The dead
/// preset is nearly limp at 10/1.
/// </summary>
public class DeinonychusJointStrengthControl : RaptorsJointStrengthControl
{

    protected override void initJointDrives()
    {
        // 1 e7 means 1 * 10^7
        tailNormalStrength.maximumForce = 1e7f;
        tailNormalStrength.positionSpring = 800f;
        tailNormalStrength.positionDamper = 20f;

        legsNormalStrength.maximumForce = 1e7f;
        legsNormalStrength.positionSpring = 50000f;
        legsNormalStrength.positionDamper = 500f;

        spineNormalStrength.maximumForce = 1e7f;
        spineNormalStrength.positionSpring = 20000f;
        spineNormalStrength.positionDamper = 1000f;

        armsNormalStrength.maximumForce = 1e7f;
        armsNormalStrength.positionSpring = 100f;
        armsNormalStrength.positionDamper = 10f;

        headNeckNormalStrength.maximumForce = 1e7f;
        headNeckNormalStrength.positionSpring = 500f;
        headNeckNormalStrength.positionDamper = 50f;

        partialStrength.maximumForce = 1e7f;
        partialStrength.positionSpring = 20000f;
        partialStrength.positionDamper = 1000f;

        tempBreakStrength.maximumForce = 1e7f;
        tempBreakStrength.positionSpring = 100f;
        tempBreakStrength.positionDamper = 10f;

        deadStrength.maximumForce = 1e7f;
        deadStrength.positionSpring = 10f;
        deadStrength.positionDamper = 1f;
    }
}
