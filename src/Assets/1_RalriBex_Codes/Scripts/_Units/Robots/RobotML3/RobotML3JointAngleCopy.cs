/*
 * Makes physical leg joints follow an animated skeleton. Each physics step, every joint that still
 * exists gets a target rotation built from its paired reference transform's local rotation, so
 * whatever animates the reference bones steers the joint motors. The front spine joint has no
 * reference and is not driven here; other code changes its drives.
 */
using UnityEngine;

public class RobotML3JointAngleCopy : MonoBehaviour {

	/// <summary>
	/// Each Ref transform pairs with the joint declared after it. The Ref is read every step
	/// without a null check, so it must be assigned whenever its joint is.
	/// </summary>
	public Transform backTibiaLRef;
	public ConfigurableJoint backTibiaL;

	public Transform backFibulaLRef;
	public ConfigurableJoint backFibulaL;

	public Transform backFootLRef;
	public ConfigurableJoint backFootL;

	public Transform backTibiaRRef;
	public ConfigurableJoint backTibiaR;

	public Transform backFibulaRRef;
	public ConfigurableJoint backFibulaR;

	public Transform backFootRRef;
	public ConfigurableJoint backFootR;

	public Transform frontTibiaLRef;
	public ConfigurableJoint frontTibiaL;

	public Transform frontFibulaLRef;
	public ConfigurableJoint frontFibulaL;

	public Transform frontFootLRef;
	public ConfigurableJoint frontFootL;

	public Transform frontTibiaRRef;
	public ConfigurableJoint frontTibiaR;

	public Transform frontFibulaRRef;
	public ConfigurableJoint frontFibulaR;

	public Transform frontFootRRef;
	public ConfigurableJoint frontFootR;

	public ConfigurableJoint frontSpine;

	/// <summary>
	/// Joints are checked with Unity's null test, so destroyed joints are skipped; the damage
	/// processor destroys this whole component on death, which ends all copying.
	/// </summary>
	protected void FixedUpdate () {
		if (backTibiaL != null) {
			// Negating w gives the inverse of the reference rotation, because (x,y,z,-w) equals
			// -(-x,-y,-z,w). For example, a 90° turn about X, (0.707,0,0,0.707), becomes
			// (0.707,0,0,-0.707), which is a -90° turn.
			backTibiaL.targetRotation = new Quaternion (backTibiaLRef.localRotation.x, 
				backTibiaLRef.localRotation.y,
				backTibiaLRef.localRotation.z, 
				-backTibiaLRef.localRotation.w);
		}
		if (backFibulaL != null) {
			backFibulaL.targetRotation = new Quaternion (backFibulaLRef.localRotation.x, 
				backFibulaLRef.localRotation.y,
				backFibulaLRef.localRotation.z, 
				-backFibulaLRef.localRotation.w);
		}
		if (backFootL != null) {
			backFootL.targetRotation = new Quaternion (backFootLRef.localRotation.x, 
				backFootLRef.localRotation.y,
				backFootLRef.localRotation.z, 
				-backFootLRef.localRotation.w);
		}
		if (backTibiaR != null) {
			backTibiaR.targetRotation = new Quaternion (backTibiaRRef.localRotation.x, 
				backTibiaRRef.localRotation.y,
				backTibiaRRef.localRotation.z, 
				-backTibiaRRef.localRotation.w);
		}
		if (backFibulaR != null) {
			backFibulaR.targetRotation = new Quaternion (backFibulaRRef.localRotation.x, 
				backFibulaRRef.localRotation.y,
				backFibulaRRef.localRotation.z,
				-backFibulaRRef.localRotation.w);
		}
		if (backFootR != null) {
			backFootR.targetRotation = new Quaternion (backFootRRef.localRotation.x, 
				backFootRRef.localRotation.y,
				backFootRRef.localRotation.z,
				-backFootRRef.localRotation.w);
		}
		// The front legs follow the same inverse-rotation rule as the back legs, joint by joint.
		if (frontTibiaL != null) {
			frontTibiaL.targetRotation = new Quaternion (frontTibiaLRef.localRotation.x, 
				frontTibiaLRef.localRotation.y,
				frontTibiaLRef.localRotation.z, 
				-frontTibiaLRef.localRotation.w);
		}
		if (frontFibulaL != null) {
			frontFibulaL.targetRotation = new Quaternion (frontFibulaLRef.localRotation.x, 
				frontFibulaLRef.localRotation.y,
				frontFibulaLRef.localRotation.z, 
				-frontFibulaLRef.localRotation.w);
		}
		if (frontFootL != null) {
			frontFootL.targetRotation = new Quaternion (frontFootLRef.localRotation.x, 
				frontFootLRef.localRotation.y,
				frontFootLRef.localRotation.z, 
				-frontFootLRef.localRotation.w);
		}
		if (frontTibiaR != null) {
			frontTibiaR.targetRotation = new Quaternion (frontTibiaRRef.localRotation.x, 
				frontTibiaRRef.localRotation.y,
				frontTibiaRRef.localRotation.z,
				-frontTibiaRRef.localRotation.w);
		}
		if (frontFibulaR != null) {
			frontFibulaR.targetRotation = new Quaternion (frontFibulaRRef.localRotation.x, 
				frontFibulaRRef.localRotation.y, 
				frontFibulaRRef.localRotation.z,
				-frontFibulaRRef.localRotation.w);
		}
		if (frontFootR != null) {
			frontFootR.targetRotation = new Quaternion (frontFootRRef.localRotation.x, 
				frontFootRRef.localRotation.y,
				frontFootRRef.localRotation.z, 
				-frontFootRRef.localRotation.w);
		}
	}
}
