using UnityEngine;

//joint motion control
//never - animation based on rotation, use joint drive
//joint drive - armature like, use strong spheres, and have invisible bones for angle based rotation
//motion based on position, use joint limit and motion

//both worlds integrated 
//armature like joint drive is limited to rotation control (bounce happens at end - which is also ball joint property, so can not use bind no matter what)
//example, ball joint  /shoulder with multi rotation axis
//NO position based control (torque only)

//position based control (done with joint drive)
//example, knee joint
//use angle constraints for most, position sometimes
//NO rotation based control (bones) - limited to slide joint

public class GenericHumanJointStrengthControl : HumanJointStrengthControl
{
    /// <summary>
    /// maximumForce is large enough that only spring and damper set stiffness. Legs (10000) are 400
    /// times stiffer than arms (25). tempBreak and dead share the same weak drive.
    /// </summary>
    protected override void initJointDrives()
    {
        armsNormalStrength.maximumForce = 10000000;
        armsNormalStrength.positionSpring = 25;
        armsNormalStrength.positionDamper = 2;

        legsNormalStrength.maximumForce = 10000000;
        legsNormalStrength.positionSpring = 10000;
        legsNormalStrength.positionDamper = 100;

        spineNormalStrength.maximumForce = 10000000;
        spineNormalStrength.positionSpring = 100;
        spineNormalStrength.positionDamper = 5;

        headNormalStrength.maximumForce = 10000000;
        headNormalStrength.positionSpring = 10;
        headNormalStrength.positionDamper = 0.5f;

        partialStrength.maximumForce = 10000000;
        partialStrength.positionSpring = 200;
        partialStrength.positionDamper = 10;

        tempBreakStrength.maximumForce = 10000000;
        tempBreakStrength.positionSpring = 1;
        tempBreakStrength.positionDamper = 0.5f;

        deadStrength.maximumForce = 10000000;
        deadStrength.positionSpring = 1;
        deadStrength.positionDamper = 0.5f;
    }
}
