/*
 * Keeps a skeleton warrior's list of damage positions in step with its limbs. startExtraProcessing
 * fills damagePositions with six objects. Once a second, Update checks the left-leg, right-leg and
 * left-arm joints. For each one that is gone, it drops that limb's position, deactivates its two
 * damage takers and destroys its second joint.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkeletonWarriorInfo : IAnimalInfo
{
    public GameObject positionLeftLeg;
    public GameObject positionRightLeg;
    public GameObject positionLeftArm;

    public Joint leftTibiaJoint;
    public Joint leftFibulaJoint;
    public Joint rightTibiaJoint;
    public Joint rightFibulaJoint;
    public Joint leftUpperArmJoint;
    public Joint leftLowerArmJoint;

    public DamageTaker leftTibiaDamageTaker;
    public DamageTaker leftFibulaDamageTaker;
    public DamageTaker rightTibiaDamageTaker;
    public DamageTaker rightFibulaDamageTaker;
    public DamageTaker leftUpperArmDamageTaker;
    public DamageTaker leftLowerArmDamageTaker;

    public GameObject position4; //LowerSpine
    public GameObject position5; //LeftShoulder
    public GameObject position6; //RightShoulder

    private float nextTimeToCheck = 0;

    public override void startExtraProcessing()
    {
        // Update uses this list, so Remove throws until this has run.
        damagePositions = new List<GameObject>();
        damagePositions.Add(positionLeftLeg);
        damagePositions.Add(positionRightLeg);
        damagePositions.Add(positionLeftArm);
        damagePositions.Add(position4);
        damagePositions.Add(position5);
        damagePositions.Add(position6);
    }

    private void Update()
    {
        // Limb loss is noticed up to a second late.
        if (Time.timeSinceLevelLoad > nextTimeToCheck)//Not every frame
        {
            nextTimeToCheck = Time.timeSinceLevelLoad + 1;
            // Unity reports a destroyed Joint as null, so this branch repeats on every later
            // check; Remove of an absent item returns false and changes nothing.
            if (leftTibiaJoint == null)
            {
                damagePositions.Remove(positionLeftLeg);
                leftTibiaDamageTaker.deactivate();
                leftFibulaDamageTaker.deactivate();
                GameObject.Destroy(leftFibulaJoint);
            }

            if (rightTibiaJoint == null)
            {
                damagePositions.Remove(positionRightLeg);
                rightTibiaDamageTaker.deactivate();
                rightFibulaDamageTaker.deactivate();
                GameObject.Destroy(rightFibulaJoint);
            }

            if (leftUpperArmJoint == null)
            {
                damagePositions.Remove(positionLeftArm);
                leftUpperArmDamageTaker.deactivate();
                leftLowerArmDamageTaker.deactivate();
                GameObject.Destroy(leftLowerArmJoint);
            }
        }
    }
}
