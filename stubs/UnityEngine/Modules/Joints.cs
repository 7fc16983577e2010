// Stand-in for the Unity engine (joints): not the engine. Joints hold their values; nothing is simulated.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = float.PositiveInfinity;
        public bool autoConfigureConnectedAnchor = true;
        /// <summary>
        /// Holds whatever is set, even while autoConfigureConnectedAnchor is on, unlike Unity,
        /// which then computes it from the anchor.
        /// </summary>
        public Vector3 connectedAnchor;
        public bool enablePreprocessing = true;
    }

    public class ConfigurableJoint : Joint
    {
        public Quaternion targetRotation = Quaternion.identity;
        /// <summary>
        /// Both drives start all zero here, maximumForce included, while a new ConfigurableJoint in
        /// Unity starts maximumForce at float.MaxValue.
        /// </summary>
        public JointDrive angularXDrive;
        public JointDrive angularYZDrive;
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
        public SoftJointLimit linearLimit;
        public SoftJointLimit lowAngularXLimit;
        public SoftJointLimit highAngularXLimit;
        public SoftJointLimit angularYLimit;
        public SoftJointLimit angularZLimit;
        public SoftJointLimitSpring linearLimitSpring;
        public SoftJointLimitSpring angularXLimitSpring;
        public SoftJointLimitSpring angularYZLimitSpring;
        public JointProjectionMode projectionMode;
    }

    public class HingeJoint : Joint
    {
        public JointMotor motor;
        public bool useMotor;
        public bool useLimits;
    }

    public class SpringJoint : Joint
    {
        public float spring = 10f;
        public float damper = 0.2f;
    }

    public class FixedJoint : Joint { }

    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }

    public struct SoftJointLimit
    {
        public float limit;
        public float bounciness;
        public float contactDistance;
    }

    public struct SoftJointLimitSpring
    {
        public float spring;
        public float damper;
    }

    public struct JointMotor
    {
        public float targetVelocity;
        public float force;
        public bool freeSpin;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }
    public enum JointProjectionMode { None, PositionAndRotation }
}
