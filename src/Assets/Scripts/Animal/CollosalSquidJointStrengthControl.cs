/*
 * Sets how stiffly the squid's body and tentacle joints hold their poses by swapping among five
 * preset JointDrive values. Awake fills the presets, then applies the normal ones. Later,
 * breakAllLimbs makes every joint limp, setTentacleAttackStrength stiffens only the tentacles, and
 * restoreLimbsStrength puts the normal presets back. Every change goes through setJointStrength,
 * which writes one preset to both angular drives of a ConfigurableJoint.
 */
using UnityEngine; 

/// <summary>
/// Implements IJointStrengthControl, so callers can switch the squid between normal, attack and
/// dead stiffness without knowing which joints it has.
/// </summary>
public class CollosalSquidJointStrengthControl : MonoBehaviour, IJointStrengthControl {


	/// <summary>
	/// Holds the 42 joints used here: back2, back1, and tentacles 1 to 8 with pieces 1 to 5 each.
	/// It must be assigned before Awake runs, because Awake reads it straight away through
	/// restoreLimbsStrength.
	/// </summary>
	public CollosalSquidAngleCopy joints;
	/// <summary>
	/// The drive presets start as all-zero structs. Awake fills them in, and a preset only reaches
	/// a joint when it is assigned to one.
	/// </summary>
	private JointDrive back2NormalStrength;
	private JointDrive back1NormalStrength;
	private JointDrive tentacleNormalStrength;
	private JointDrive tentacleAttackStrength;
	private JointDrive deadStrength;
		
	/// <summary>
	/// The presets must be filled before restoreLimbsStrength runs. Otherwise every joint would be
	/// given a zero spring and damper.
	/// </summary>
	void Awake () {
		// maximumForce is 10000000 in every preset, so it caps the drive torque only in extreme
		// cases. The spring and damper values decide how the presets differ.
		back2NormalStrength.maximumForce = 10000000;
		back2NormalStrength.positionSpring = 20000;
		back2NormalStrength.positionDamper = 2000;
		
		back1NormalStrength.maximumForce = 10000000;
		// back1 is ten times stiffer than back2 (200000 against 20000), with the same damper.
		// back1 therefore stays close to its target, while back2 gives more.
		back1NormalStrength.positionSpring = 200000;
		back1NormalStrength.positionDamper = 2000;
		
		tentacleNormalStrength.maximumForce = 10000000;
		// The normal tentacle spring of 200 is the weakest of the live presets, so tentacles trail
		// and sway when not attacking.
		tentacleNormalStrength.positionSpring = 200;
		tentacleNormalStrength.positionDamper = 50;
		
		tentacleAttackStrength.maximumForce = 10000000;
		// The attack preset raises the spring 25 times (200 to 5000) and doubles the damper (50 to
		// 100). Tentacles then snap to their targets quickly without much overshoot.
		tentacleAttackStrength.positionSpring = 5000;
		tentacleAttackStrength.positionDamper = 100;
		
		deadStrength.maximumForce = 10000000;
		// With a spring of 50 and a damper of 10, the dead preset still pulls weakly toward the
		// target rotation, so the body hangs loosely instead of going fully free.
		deadStrength.positionSpring = 50;
		deadStrength.positionDamper = 10;
		
		// Called here so that the joints start in the normal pose strength.
		restoreLimbsStrength();
	}
	
	/// <summary>
	/// Gives all 42 joints the dead preset, the back pieces included. Only restoreLimbsStrength
	/// undoes it.
	/// </summary>
	public void breakAllLimbs() {
		setJointStrength(joints.back2, deadStrength);
		setJointStrength(joints.back1, deadStrength);
		
		setJointStrength(joints.tec1Piece1, deadStrength);
		setJointStrength(joints.tec1Piece2, deadStrength);
		setJointStrength(joints.tec1Piece3, deadStrength);
		setJointStrength(joints.tec1Piece4, deadStrength);
		setJointStrength(joints.tec1Piece5, deadStrength);

		setJointStrength(joints.tec2Piece1, deadStrength);
		setJointStrength(joints.tec2Piece2, deadStrength);
		setJointStrength(joints.tec2Piece3, deadStrength);
		setJointStrength(joints.tec2Piece4, deadStrength);
		setJointStrength(joints.tec2Piece5, deadStrength);

		setJointStrength(joints.tec3Piece1, deadStrength);
		setJointStrength(joints.tec3Piece2, deadStrength);
		setJointStrength(joints.tec3Piece3, deadStrength);
		setJointStrength(joints.tec3Piece4, deadStrength);
		setJointStrength(joints.tec3Piece5, deadStrength);

		setJointStrength(joints.tec4Piece1, deadStrength);
		setJointStrength(joints.tec4Piece2, deadStrength);
		setJointStrength(joints.tec4Piece3, deadStrength);
		setJointStrength(joints.tec4Piece4, deadStrength);
		setJointStrength(joints.tec4Piece5, deadStrength);

		setJointStrength(joints.tec5Piece1, deadStrength);
		setJointStrength(joints.tec5Piece2, deadStrength);
		setJointStrength(joints.tec5Piece3, deadStrength);
		setJointStrength(joints.tec5Piece4, deadStrength);
		setJointStrength(joints.tec5Piece5, deadStrength);

		setJointStrength(joints.tec6Piece1, deadStrength);
		setJointStrength(joints.tec6Piece2, deadStrength);
		setJointStrength(joints.tec6Piece3, deadStrength);
		setJointStrength(joints.tec6Piece4, deadStrength);
		setJointStrength(joints.tec6Piece5, deadStrength);

		setJointStrength(joints.tec7Piece1, deadStrength);
		setJointStrength(joints.tec7Piece2, deadStrength);
		setJointStrength(joints.tec7Piece3, deadStrength);
		setJointStrength(joints.tec7Piece4, deadStrength);
		setJointStrength(joints.tec7Piece5, deadStrength);

		setJointStrength(joints.tec8Piece1, deadStrength);
		setJointStrength(joints.tec8Piece2, deadStrength);
		setJointStrength(joints.tec8Piece3, deadStrength);
		setJointStrength(joints.tec8Piece4, deadStrength);
		setJointStrength(joints.tec8Piece5, deadStrength);

	}
	
	public void breakLimbsTemporarily() {
		
	}
	
	/// <summary>
	/// Gives back2 and back1 their own presets and all 40 tentacle pieces the normal tentacle
	/// preset. It also ends an attack, because it overwrites the tentacle drives.
	/// </summary>
	public void restoreLimbsStrength() {
		setJointStrength(joints.back2, back2NormalStrength);
		setJointStrength(joints.back1, back1NormalStrength);
		
		setJointStrength(joints.tec1Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec1Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec1Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec1Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec1Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec2Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec2Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec2Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec2Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec2Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec3Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec3Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec3Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec3Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec3Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec4Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec4Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec4Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec4Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec4Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec5Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec5Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec5Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec5Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec5Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec6Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec6Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec6Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec6Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec6Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec7Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec7Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec7Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec7Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec7Piece5, tentacleNormalStrength);
		
		setJointStrength(joints.tec8Piece1, tentacleNormalStrength);
		setJointStrength(joints.tec8Piece2, tentacleNormalStrength);
		setJointStrength(joints.tec8Piece3, tentacleNormalStrength);
		setJointStrength(joints.tec8Piece4, tentacleNormalStrength);
		setJointStrength(joints.tec8Piece5, tentacleNormalStrength);
	}
	
	public void restoreLimbsStrengthPartial() {
		
	}

	/// <summary>
	/// Changes only the 40 tentacle pieces. back1 and back2 keep whatever drive they had, so
	/// calling this after breakAllLimbs leaves the back limp.
	/// </summary>
	public void setTentacleAttackStrength() {
		setJointStrength(joints.tec1Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec1Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec1Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec1Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec1Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec2Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec2Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec2Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec2Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec2Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec3Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec3Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec3Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec3Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec3Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec4Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec4Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec4Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec4Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec4Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec5Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec5Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec5Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec5Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec5Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec6Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec6Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec6Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec6Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec6Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec7Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec7Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec7Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec7Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec7Piece5, tentacleAttackStrength);
		
		setJointStrength(joints.tec8Piece1, tentacleAttackStrength);
		setJointStrength(joints.tec8Piece2, tentacleAttackStrength);
		setJointStrength(joints.tec8Piece3, tentacleAttackStrength);
		setJointStrength(joints.tec8Piece4, tentacleAttackStrength);
		setJointStrength(joints.tec8Piece5, tentacleAttackStrength);
	}

	/// <summary>
	/// Writing the same drive to both angularXDrive and angularYZDrive makes twist and swing
	/// equally stiff. These two drives act when the joint's rotation drive mode is X and YZ; in
	/// Slerp mode Unity uses slerpDrive instead.
	/// </summary>
	protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) {
		// JointDrive is a struct, so the joint gets a copy of it. Later edits to a preset field
		// reach a joint only after it is assigned again.
		joint.angularXDrive = drive;
		joint.angularYZDrive = drive;
	}

}
