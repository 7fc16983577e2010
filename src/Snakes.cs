using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for snake bodies driven through a single head Rigidbody. Every force and torque here acts
/// on headRigidBody only, so it must be assigned before any movement, balancing or fall method
/// runs.
/// </summary>
public abstract class Snakes : IAnimal
{

   public Rigidbody headRigidBody;
   

   protected abstract IJointStrengthControl getJointStrengthControl();


   
   
   //headRigidBody movements--------------------------------------------------------------
   


   //driveForce: horizontal forward speed. sidewaysMotionStabilityForce: force that 
   //prevents from sliding. the directions are refers to bot's, not to body of the model.
   //bot's forward direction possibly not same as model's
   protected void applyMotionForces(float driveForce, float sidewaysMotionStabilityForce,float maxSpeed) 
   {
    // velocity.magnitude includes vertical speed, so a fast fall or climb also stops the forward
    // push.
    if (headRigidBody.velocity.magnitude < maxSpeed) 
    {
        headRigidBody.AddForce(forwardDirection() * driveForce);
    }

    // The stabilising push has a fixed size and always opposes the local sideways slide. At
    // exactly zero sideways speed the else branch still pushes along +right.
    if (headRigidBody.transform.InverseTransformDirection(headRigidBody.velocity).x > 0) 
    {
     headRigidBody.AddForce(headRigidBody.transform.right * -sidewaysMotionStabilityForce);                
    }
    else 
    {
    headRigidBody.AddForce(headRigidBody.transform.right * sidewaysMotionStabilityForce);
     }
}

   protected void direction(float force, float speed) 
   {
    
    
    // Target position in head-local space: x > 0 means the target lies to the right, z > 0 means
    // ahead.
    Vector3 destinationDir = headRigidBody.transform.InverseTransformPoint(motionTargetEffective.position);
    float angleBetween =  getAngle(destinationDir.x, destinationDir.z);
    float speedEfffective;
    // The sign comes from the side the target is on, so getAngle's result is used only as a
    // magnitude.
    if (destinationDir.x > 0) 
    {
       speedEfffective = angleBetween * speed;

    }
    else 
    {
        speedEfffective = -angleBetween * speed;
    }
    

    // Torque grows with the gap between the current and wanted yaw rate and stops growing at
    // direction_diff_clamp. For example, with force 3000, rate 0 and wanted 8, the gap is clamped
    // to 5, giving 15000.
    if (headRigidBody.angularVelocity.y > speedEfffective) 
    {
        headRigidBody.AddRelativeTorque(new Vector3(0,-force * differenceClamp(headRigidBody.angularVelocity.y, speedEfffective, direction_diff_clamp),0));
    }
    else 
    {
        headRigidBody.AddRelativeTorque(new Vector3(0,force * differenceClamp(headRigidBody.angularVelocity.y, speedEfffective, direction_diff_clamp),0));
    }

}



   const float direction_diff_clamp = 5;
   

   const float pitch_roll_clamp = 5;
   
   
   //to slow down spasm. clamp between clampAt, and clampAt + extraVariant << this represents that the closer
   //the values are to each other, the faster the spasm suppression (?) acts
   //after passing the clamp, the force is simply constant
   
   protected void balancing(float force, float speed)
   {
    balancing(force, force, speed, speed);
   }

   //forwardDirectionBalancingForce: plays role when attempting to roll forward, backward
   //sidewaysBalancingForce: plays role when attempting to roll left, right
   protected void balancing(float forwardBalancingForce, float sidewaysBalancingForce, float forwardBalancingSpeed, float sidewaysBalancingSpeed)
   {
    //angularVelocity is in world coordinates, so it is converted to the local axes of the rigidbody
    Vector3 localAngularVelocityOfFaceDirection = headRigidBody.transform.InverseTransformDirection(headRigidBody.angularVelocity);


    // forward.y is the nose's vertical tilt. The wanted pitch rate is proportional to it, so the
    // body is steered back toward level. For example, forward.y 0.2 with speed 10 wants a rate of
    // 2.
    float bodyPitch = headRigidBody.transform.forward.y * forwardBalancingSpeed;
    // Negated so the wanted roll rate lowers whichever side is raised.
    float bodyRoll = -headRigidBody.transform.right.y * sidewaysBalancingSpeed;
    
    if (localAngularVelocityOfFaceDirection.x > bodyPitch) 
    {
        headRigidBody.AddRelativeTorque(new Vector3(-forwardBalancingForce * differenceClamp(localAngularVelocityOfFaceDirection.x,bodyPitch,pitch_roll_clamp), 0, 0));
    }
    else 
    {
        headRigidBody.AddRelativeTorque(new Vector3(forwardBalancingForce * differenceClamp(localAngularVelocityOfFaceDirection.x,bodyPitch,pitch_roll_clamp), 0, 0));
     }

     //z is for rolls

      if (localAngularVelocityOfFaceDirection.z > bodyRoll) 
    {
        headRigidBody.AddRelativeTorque(new Vector3(0,0,- sidewaysBalancingForce * differenceClamp(localAngularVelocityOfFaceDirection.z,bodyRoll, pitch_roll_clamp)));
    }
    else 
    {
        headRigidBody.AddRelativeTorque(new Vector3(0,0, sidewaysBalancingForce * differenceClamp(localAngularVelocityOfFaceDirection.z,bodyRoll, pitch_roll_clamp)));
     }
   
   }

   

   //difference of num1 and num2, cannot exceed limit
   private float differenceClamp(float num1, float num2, float clamp) 
   {
    // Always non-negative; callers choose the torque sign in their own branch.
    float diff = Mathf.Abs(num1 - num2);
    if (diff > clamp) {diff = clamp;}
    return diff;
   }

   public bool isFrontDirectionStable(float tilt) 
   {
    //if the front direction is bend towards up or down, there is more work for sideways balancing mechanism
    //since the Rigidbody is in a shape of a rod
    //so:
    //sideways mechanism activates only if the front direction is stable (not bend much)
    //up direction: if it's looking up (up direction slightly pointing down), the animal falls from its
    //wall climbing mechanisms

    return Mathf.Abs(headRigidBody.transform.forward.y) < tilt && headRigidBody.transform.up.y > 0; 
   }
   

   //it means, if the sideways direction tilts up or down, destroy wall climbing mechanism

   public bool isSidewaysDirectionStable(float tilt) 
   {
    //look at isFrontDirectionStable for detailed description
    return Mathf.Abs(headRigidBody.transform.right.y) < tilt && headRigidBody.transform.up.y > 0;
   }

   public override Vector3 getHeightReferencePos() 
   {
    return headRigidBody.position;
   }
   public override Transform getHeightReference()
   {
      return headRigidBody.transform;
   }
   public override Vector3 forwardDirection() 
   {
        // The result is not renormalised, so a pitched head drives more weakly. At forward.y 0.6
        // the horizontal length is 0.8, giving 20% less drive force.
        return new Vector3(headRigidBody.transform.forward.x, 0, headRigidBody.transform.forward.z);
   }

   protected override void offTheGroundExtraProcessing()
   {
      getJointStrengthControl().breakLimbsTemporarily();
      // Reset on leaving the ground so each fall records only its own peak speed.
      maxFallSpeed = 0;
   }

   protected override void processingFallingExtraProcessing() 
   {
    if (headRigidBody.velocity.magnitude > maxFallSpeed) {
        maxFallSpeed = headRigidBody.velocity.magnitude;
    }
   }

   private float maxFallSpeed;

   protected override void  hitTheGroundExtraProcessing()
   {
    // Damage grows with the square of the peak fall speed. At speed 20 it is 400 / 200 = 2 times
    // the default initial health; at 10 it is 0.5 times.
    damageProcessorScript.processDamageExtra(maxFallSpeed * maxFallSpeed / 200 * damageProcessorScript.getDefaultInitHealth());
   }

}



public class SnakesInfo : IAnimalInfo 
{

    public GameObject position1;
    public GameObject position2;
    public GameObject position3;
    public GameObject position4;
    public GameObject position5;
    public GameObject position6;
    public GameObject position7;
    public GameObject position8;
    public GameObject position9;
    public GameObject position10;
    public GameObject position11;
    public GameObject position12;
    public GameObject position13;

    /// <summary>
    /// Rebuilds the list on every call in position1..position13 order. Unassigned fields are added
    /// as null, so the list always has 13 entries.
    /// </summary>
    public override void startExtraProcessing()
    {
       damagePositions = new List<GameObject>();
       damagePositions.Add(position1);
       damagePositions.Add(position2);
       damagePositions.Add(position3);
       damagePositions.Add(position4);
       damagePositions.Add(position5);
       damagePositions.Add(position6);
       damagePositions.Add(position7);
       damagePositions.Add(position8);
       damagePositions.Add(position9);
       damagePositions.Add(position10);
       damagePositions.Add(position11);
       damagePositions.Add(position12);
       damagePositions.Add(position13);
    }
}
