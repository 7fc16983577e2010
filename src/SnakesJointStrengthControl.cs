/*
 * Switches the drives of twenty-four ConfigurableJoints between three JointDrive presets that a
 * subclass fills in through initJointDrives. Awake builds the presets and relaxes every joint. The
 * jointsState flag separates a temporary loss of strength from a permanent one. breakAllLimbs sets
 * the flag and goes limp, after which setLimbsWrapStrength and restoreLimbsStrength do nothing.
 * breakLimbsTemporarily goes limp without touching the flag, so a later restore still works;
 * Snakes calls it when the animal leaves the ground.
 */
using UnityEngine;

public abstract class SnakesJointStrengthControl : MonoBehaviour, IJointStrengthControl
{
  
  /// <summary>
  /// Only 1 and 2 are ever assigned, and nothing here sets it back to 1, so after breakAllLimbs the
  /// joints stay dead for the life of this component.
  /// </summary>
  int jointsState = 1; //1: good state, 2: limbs broken

  /// <summary>
  /// Every preset is applied by reading bone1 to bone24 from this object, so all twenty-four joints
  /// must be assigned before Awake runs.
  /// </summary>
  public JointAngleCopySnakes joints;
  /// <summary>
  /// The three presets keep their default values until initJointDrives fills them, which is why
  /// Awake calls it before applying any of them.
  /// </summary>
  protected JointDrive jointsWrapStrength;
  protected JointDrive jointsRelaxedStrength;
  protected JointDrive jointsDeadStrength;
  
  /// <summary>
  /// Must assign all three presets; it runs at the start of Awake, before the relaxed preset is
  /// written to the joints.
  /// </summary>
  protected abstract void initJointDrives();

   /// <summary>
   /// Unity runs Awake before Start, so every joint already holds the relaxed drive before any
   /// other script asks this component to wrap or break.
   /// </summary>
   void Awake()
  {
    initJointDrives();
    setJointStrength(joints.bone1, jointsRelaxedStrength);
    setJointStrength(joints.bone2, jointsRelaxedStrength);
    setJointStrength(joints.bone3, jointsRelaxedStrength);
    setJointStrength(joints.bone4, jointsRelaxedStrength);
    setJointStrength(joints.bone5, jointsRelaxedStrength);

    setJointStrength(joints.bone6, jointsRelaxedStrength);
    setJointStrength(joints.bone7, jointsRelaxedStrength);
    setJointStrength(joints.bone8, jointsRelaxedStrength);
    setJointStrength(joints.bone9, jointsRelaxedStrength);
    setJointStrength(joints.bone10, jointsRelaxedStrength);  

    setJointStrength(joints.bone11, jointsRelaxedStrength);
    setJointStrength(joints.bone12, jointsRelaxedStrength);
    setJointStrength(joints.bone13, jointsRelaxedStrength);
    setJointStrength(joints.bone14, jointsRelaxedStrength);
    setJointStrength(joints.bone15, jointsRelaxedStrength);  

    setJointStrength(joints.bone16, jointsRelaxedStrength);
    setJointStrength(joints.bone17, jointsRelaxedStrength);
    setJointStrength(joints.bone18, jointsRelaxedStrength);
    setJointStrength(joints.bone19, jointsRelaxedStrength);
    setJointStrength(joints.bone20, jointsRelaxedStrength);
    
    setJointStrength(joints.bone21, jointsRelaxedStrength);
    setJointStrength(joints.bone22, jointsRelaxedStrength);
    setJointStrength(joints.bone23, jointsRelaxedStrength);
    setJointStrength(joints.bone24, jointsRelaxedStrength);
    
   }

   /// <summary>
   /// The flag is set before the drives change, and from then on setLimbsWrapStrength and
   /// restoreLimbsStrength skip their bodies, so the dead drive can't be overwritten through them.
   /// </summary>
   public void breakAllLimbs() 
   {
    jointsState = 2;
    setJointStrength(joints.bone1, jointsDeadStrength);
    setJointStrength(joints.bone2, jointsDeadStrength);
    setJointStrength(joints.bone3, jointsDeadStrength);
    setJointStrength(joints.bone4, jointsDeadStrength);
    setJointStrength(joints.bone5, jointsDeadStrength);

    setJointStrength(joints.bone6, jointsDeadStrength);
    setJointStrength(joints.bone7, jointsDeadStrength);
    setJointStrength(joints.bone8, jointsDeadStrength);
    setJointStrength(joints.bone9, jointsDeadStrength);
    setJointStrength(joints.bone10, jointsDeadStrength);  

    setJointStrength(joints.bone11, jointsDeadStrength);
    setJointStrength(joints.bone12, jointsDeadStrength);
    setJointStrength(joints.bone13, jointsDeadStrength);
    setJointStrength(joints.bone14, jointsDeadStrength);
    setJointStrength(joints.bone15, jointsDeadStrength);  

    setJointStrength(joints.bone16, jointsDeadStrength);
    setJointStrength(joints.bone17, jointsDeadStrength);
    setJointStrength(joints.bone18, jointsDeadStrength);
    setJointStrength(joints.bone19, jointsDeadStrength);
    setJointStrength(joints.bone20, jointsDeadStrength);
    
    setJointStrength(joints.bone21, jointsDeadStrength);
    setJointStrength(joints.bone22, jointsDeadStrength);
    setJointStrength(joints.bone23, jointsDeadStrength);
    setJointStrength(joints.bone24, jointsDeadStrength);
   }

   /// <summary>
   /// Only acts in state 1; after breakAllLimbs the call is ignored and the joints keep the dead
   /// drive.
   /// </summary>
   public void setLimbsWrapStrength() 
   {
      if (jointsState == 1) 
      {
        setJointStrength(joints.bone1, jointsWrapStrength);
        setJointStrength(joints.bone2, jointsWrapStrength);
        setJointStrength(joints.bone3, jointsWrapStrength);
        setJointStrength(joints.bone4, jointsWrapStrength);
        setJointStrength(joints.bone5, jointsWrapStrength);

        setJointStrength(joints.bone6, jointsWrapStrength);
        setJointStrength(joints.bone7, jointsWrapStrength);
        setJointStrength(joints.bone8, jointsWrapStrength);
        setJointStrength(joints.bone9, jointsWrapStrength);
        setJointStrength(joints.bone10, jointsWrapStrength);  

        setJointStrength(joints.bone11, jointsWrapStrength);
        setJointStrength(joints.bone12, jointsWrapStrength);
        setJointStrength(joints.bone13, jointsWrapStrength);
        setJointStrength(joints.bone14, jointsWrapStrength);
        setJointStrength(joints.bone15, jointsWrapStrength);  

        setJointStrength(joints.bone16, jointsWrapStrength);
        setJointStrength(joints.bone17, jointsWrapStrength);
        setJointStrength(joints.bone18, jointsWrapStrength);
        setJointStrength(joints.bone19, jointsWrapStrength);
        setJointStrength(joints.bone20, jointsWrapStrength);
        
        setJointStrength(joints.bone21, jointsWrapStrength);
        setJointStrength(joints.bone22, jointsWrapStrength);
        setJointStrength(joints.bone23, jointsWrapStrength);
        setJointStrength(joints.bone24, jointsWrapStrength);
      }
   }
   /// <summary>
   /// Writes the same dead preset as breakAllLimbs but leaves jointsState at its current value, so
   /// restoreLimbsStrength can later put the relaxed drive back.
   /// </summary>
   public void breakLimbsTemporarily()
   {
    setJointStrength(joints.bone1, jointsDeadStrength);
    setJointStrength(joints.bone2, jointsDeadStrength);
    setJointStrength(joints.bone3, jointsDeadStrength);
    setJointStrength(joints.bone4, jointsDeadStrength);
    setJointStrength(joints.bone5, jointsDeadStrength);

    setJointStrength(joints.bone6, jointsDeadStrength);
    setJointStrength(joints.bone7, jointsDeadStrength);
    setJointStrength(joints.bone8, jointsDeadStrength);
    setJointStrength(joints.bone9, jointsDeadStrength);
    setJointStrength(joints.bone10, jointsDeadStrength);  

    setJointStrength(joints.bone11, jointsDeadStrength);
    setJointStrength(joints.bone12, jointsDeadStrength);
    setJointStrength(joints.bone13, jointsDeadStrength);
    setJointStrength(joints.bone14, jointsDeadStrength);
    setJointStrength(joints.bone15, jointsDeadStrength);  

    setJointStrength(joints.bone16, jointsDeadStrength);
    setJointStrength(joints.bone17, jointsDeadStrength);
    setJointStrength(joints.bone18, jointsDeadStrength);
    setJointStrength(joints.bone19, jointsDeadStrength);
    setJointStrength(joints.bone20, jointsDeadStrength);
    
    setJointStrength(joints.bone21, jointsDeadStrength);
    setJointStrength(joints.bone22, jointsDeadStrength);
    setJointStrength(joints.bone23, jointsDeadStrength);
    setJointStrength(joints.bone24, jointsDeadStrength);
   }

   /// <summary>
   /// Undoes breakLimbsTemporarily or setLimbsWrapStrength by writing the relaxed preset again, but
   /// only while jointsState is 1.
   /// </summary>
   public void restoreLimbsStrength() {
      if (jointsState == 1) 
      {
        setJointStrength(joints.bone1, jointsRelaxedStrength);
        setJointStrength(joints.bone2, jointsRelaxedStrength);
        setJointStrength(joints.bone3, jointsRelaxedStrength);
        setJointStrength(joints.bone4, jointsRelaxedStrength);
        setJointStrength(joints.bone5, jointsRelaxedStrength);

        setJointStrength(joints.bone6, jointsRelaxedStrength);
        setJointStrength(joints.bone7, jointsRelaxedStrength);
        setJointStrength(joints.bone8, jointsRelaxedStrength);
        setJointStrength(joints.bone9, jointsRelaxedStrength);
        setJointStrength(joints.bone10, jointsRelaxedStrength);  

        setJointStrength(joints.bone11, jointsRelaxedStrength);
        setJointStrength(joints.bone12, jointsRelaxedStrength);
        setJointStrength(joints.bone13, jointsRelaxedStrength);
        setJointStrength(joints.bone14, jointsRelaxedStrength);
        setJointStrength(joints.bone15, jointsRelaxedStrength);  

        setJointStrength(joints.bone16, jointsRelaxedStrength);
        setJointStrength(joints.bone17, jointsRelaxedStrength);
        setJointStrength(joints.bone18, jointsRelaxedStrength);
        setJointStrength(joints.bone19, jointsRelaxedStrength);
        setJointStrength(joints.bone20, jointsRelaxedStrength);
        
        setJointStrength(joints.bone21, jointsRelaxedStrength);
        setJointStrength(joints.bone22, jointsRelaxedStrength);
        setJointStrength(joints.bone23, jointsRelaxedStrength);
        setJointStrength(joints.bone24, jointsRelaxedStrength);
      }
   }

   public void restoreLimbsStrengthPartial() 
   {
        
   }

   /// <summary>
   /// One drive is written to both the X and the YZ angular drives, so twist and swing get the same
   /// spring settings. JointDrive is a struct, so each joint receives a copy: changing a preset
   /// field later doesn't reach joints already set until a preset is applied again.
   /// </summary>
   protected void setJointStrength(ConfigurableJoint joint, JointDrive drive) 
   {
      joint.angularXDrive = drive;
      joint.angularYZDrive = drive;
      
   }





}
