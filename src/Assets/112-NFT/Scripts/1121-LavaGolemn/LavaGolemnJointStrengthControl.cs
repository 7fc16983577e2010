/*
 * Sets the joint drives of a large humanoid and adds run-time switches between them. One switch
 * gives a much softer attack drive to one arm and the upper spine, and another restores the stiff
 * normal drives. At death it can take the body apart: it destroys the limb and head joints and
 * turns fifteen rigid bodies into small weapons, each with a tiny sphere collider.
 */
using UnityEngine;

public class LavaGolemnJointStrengthControl : HumanJointStrengthControl
{
    /// <summary>
    /// Supplies the fifteen bodies that detachBodyParts turns into weapons.
    /// </summary>
    public PrimatesRigidBodyControl rigidBodyControl;
    
    /// <summary>
    /// JointDrive is a struct kept in a field, so the member assignments in initJointDrives change
    /// these values in place. Until then every member is zero.
    /// </summary>
    protected JointDrive armsAttackStrength;
    protected JointDrive spineAttackStrength;
    
    protected override void initJointDrives()
    {
        // All drives share a maximum force of 10,000,000, so the spring and damper values decide
        // how stiff each group is.
        armsNormalStrength.maximumForce = 10000000.0f;
        armsNormalStrength.positionSpring = 200000.0f;
        armsNormalStrength.positionDamper = 1000.0f;
        legsNormalStrength.maximumForce = 10000000.0f;
        legsNormalStrength.positionSpring = 200000.0f;
        legsNormalStrength.positionDamper = 1000.0f;
        spineNormalStrength.maximumForce = 10000000.0f;
        spineNormalStrength.positionSpring = 200000.0f;
        spineNormalStrength.positionDamper = 20000.0f;
        headNormalStrength.maximumForce = 10000000.0f;
        headNormalStrength.positionSpring = 10000.0f;
        headNormalStrength.positionDamper = 1000.0f;
        partialStrength.maximumForce = 10000000.0f;
        partialStrength.positionSpring = 50000.0f;
        partialStrength.positionDamper = 30000.0f;
        tempBreakStrength.maximumForce = 10000000.0f;
        tempBreakStrength.positionSpring = 200.0f;
        tempBreakStrength.positionDamper = 50.0f;
        deadStrength.maximumForce = 10000000.0f;
        deadStrength.positionSpring = 10.0f;
        deadStrength.positionDamper = 5.0f;
        // Attack drives are far softer than normal: the arm spring of 500 is 400 times below
        // 200,000, and the spine spring of 2,500 is 80 times below it.
        armsAttackStrength.maximumForce = 10000000.0f;
        armsAttackStrength.positionSpring = 500.0f;
        armsAttackStrength.positionDamper = 25.0f;
        spineAttackStrength.maximumForce = 10000000.0f;
        spineAttackStrength.positionSpring = 2500.0f;
        spineAttackStrength.positionDamper = 100.0f;
    }
    
    /// <summary>
    /// Restores both arms and the upper spine, so it undoes either attack setter or both together.
    /// </summary>
    public void setArmsNormalStrength()
    {
        setJointStrength(joints.upperArmL, armsNormalStrength);
        setJointStrength(joints.lowerArmL, armsNormalStrength);
        setJointStrength(joints.handL, armsNormalStrength);
        setJointStrength(joints.upperArmR, armsNormalStrength);
        setJointStrength(joints.lowerArmR, armsNormalStrength);
        setJointStrength(joints.handR, armsNormalStrength);
        setJointStrength(joints.upperSpine, spineNormalStrength);
    }
    
    /// <summary>
    /// Softens only the left arm and the upper spine; the right arm keeps whatever drive it had.
    /// </summary>
    public void setLeftArmAttackStrength()
    {
        setJointStrength(joints.upperArmL, armsAttackStrength);
        setJointStrength(joints.lowerArmL, armsAttackStrength);
        setJointStrength(joints.handL, armsAttackStrength);
        setJointStrength(joints.upperSpine, spineAttackStrength);
    }
    
    public void setRightArmAttackStrength()
    {
        setJointStrength(joints.upperArmR, armsAttackStrength);
        setJointStrength(joints.lowerArmR, armsAttackStrength);
        setJointStrength(joints.handR, armsAttackStrength);
        setJointStrength(joints.upperSpine, spineAttackStrength);
    }

    public void detachBodyParts()
    {
        // Eleven joints are destroyed here, covering the leg parts, both arms and the head; no
        // spine joint is destroyed.
        Destroy(joints.tibiaL);
        Destroy(joints.fibulaL);
        Destroy(joints.tibiaR);
        Destroy(joints.fibulaR);
        Destroy(joints.upperArmL);
        Destroy(joints.lowerArmL);
        Destroy(joints.handL);
        Destroy(joints.upperArmR);
        Destroy(joints.lowerArmR);
        Destroy(joints.handR);
        Destroy(joints.head);
        // The list covers fifteen bodies, including both spine parts and the feet.
        makeIntoWeapon(rigidBodyControl.fibulaLRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.tibiaLRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.footLRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.fibulaRRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.tibiaRRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.footRRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.upperArmLRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.lowerArmLRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.handLRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.upperArmRRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.lowerArmRRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.handRRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.upperSpineRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.lowerSpineRigidBody.gameObject);
        makeIntoWeapon(rigidBodyControl.headRigidBody.gameObject);
    }

    private void makeIntoWeapon(GameObject bone)
    {
        // Each call adds new components, so running detachBodyParts twice would give a bone two
        // weapon scripts and two colliders.
        bone.AddComponent<MiscWeapon>();
        var sphereCollider = bone.AddComponent<SphereCollider>();
        // The radius is in the bone's local scale, so the collider stays tiny unless the bone is
        // scaled up.
        sphereCollider.radius = 0.01f;
    }
}
