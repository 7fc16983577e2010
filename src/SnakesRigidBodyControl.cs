/*
 * Holds the snake's jaw, head and twenty-four bone Rigidbodies, sums their masses and registers
 * them in a RigidBodyMap under fixed numeric keys. computeTotalMass moves the last total into
 * previousMass before summing again, so comparing getTotalMass with getPreviousTotalMass shows how
 * much the mass changed between two calls.
 */
using UnityEngine;

public class SnakesRigidBodyControl : IAnimalRigidBodyControl 
{
   
   public Rigidbody jaw;  
   
   public Rigidbody head;
   
   public Rigidbody bone1;
   public Rigidbody bone2;
   public Rigidbody bone3;
   public Rigidbody bone4;
   public Rigidbody bone5;
   public Rigidbody bone6;
   public Rigidbody bone7;
   public Rigidbody bone8;
   public Rigidbody bone9;
   public Rigidbody bone10;
   public Rigidbody bone11;
   public Rigidbody bone12;   
   public Rigidbody bone13;
   public Rigidbody bone14;
   public Rigidbody bone15;
   public Rigidbody bone16;
   public Rigidbody bone17;
   public Rigidbody bone18;
   public Rigidbody bone19;
   public Rigidbody bone20;
   public Rigidbody bone21;
   public Rigidbody bone22;
   public Rigidbody bone23;  
   public Rigidbody bone24;  
   

    /// <summary>
    /// Both totals start at 0, so after the first computeTotalMass call the previous total is 0 and
    /// the current one is the full sum.
    /// </summary>
    float previousMass = 0;
    float totalMass;

    public override float getPreviousTotalMass()  
    {
        return previousMass;
    }
    public override float getTotalMass() 
    {
        return totalMass;
    }
     
    /// <summary>
    /// Each part is added only if its field isn't null; Unity's == also treats a destroyed object
    /// as null, so a lost part drops out. Example: jaw 5, head 10 and 24 bones of 2 each give 63;
    /// if the jaw is then destroyed, the next call gives 58 with 63 as the previous total.
    /// </summary>
    public override void computeTotalMass() 
    {
        // The old total must be copied before the reset, or the previous value would always read
        // 0.
        previousMass = totalMass;
        totalMass = 0;

        if (jaw != null) 
        {totalMass += jaw.mass;}
        if (head != null) 
        {totalMass += head.mass;}

        if (bone1 != null) 
        {totalMass += bone1.mass;}
        if (bone2 != null) 
        {totalMass += bone2.mass;}
        if (bone3 != null) 
        {totalMass += bone3.mass;}
        if (bone4 != null) 
        {totalMass += bone4.mass;}
        if (bone5 != null) 
        {totalMass += bone5.mass;}

        if (bone6 != null) 
        {totalMass += bone6.mass;}
        if (bone7 != null) 
        {totalMass += bone7.mass;}
        if (bone8 != null) 
        {totalMass += bone8.mass;}
        if (bone9 != null) 
        {totalMass += bone9.mass;}
        if (bone10 != null) 
        {totalMass += bone10.mass;}

        if (bone11 != null) 
        {totalMass += bone11.mass;}
        if (bone12 != null) 
        {totalMass += bone12.mass;}   
        if (bone13 != null) 
        {totalMass += bone13.mass;}
        if (bone14 != null) 
        {totalMass += bone14.mass;}
        if (bone15 != null) 
        {totalMass += bone15.mass;}

        if (bone16 != null) 
        {totalMass += bone16.mass;}
        if (bone17 != null) 
        {totalMass += bone17.mass;}
        if (bone18 != null) 
        {totalMass += bone18.mass;}
        if (bone19 != null) 
        {totalMass += bone19.mass;}
        if (bone20 != null) 
        {totalMass += bone20.mass;}

        if (bone21 != null) 
        {totalMass += bone21.mass;}
        if (bone22 != null) 
        {totalMass += bone22.mass;}
        if (bone23 != null) 
        {totalMass += bone23.mass;}  
        if (bone24 != null) 
        {totalMass += bone24.mass;}          
    }
    /// <summary>
    /// Keys are fixed: jaw 1, head 2, and boneN gets N + 2, so bone1 is 3 and bone24 is 26. Unlike
    /// computeTotalMass, every field is passed without a null check.
    /// </summary>
    public override void initRigidBodiesMap() 
    {
        // A new map replaces any earlier one, so calling this again doesn't keep entries from a
        // previous call.
        rigidBodies = new RigidBodyMap();

        rigidBodies.add(jaw,1);
        
        rigidBodies.add(head,2);
        
        rigidBodies.add(bone1,3);
        rigidBodies.add(bone2,4);
        rigidBodies.add(bone3,5);
        rigidBodies.add(bone4,6);
        rigidBodies.add(bone5,7);
        rigidBodies.add(bone6,8);
        rigidBodies.add(bone7,9);
        rigidBodies.add(bone8,10);
        rigidBodies.add(bone9,11);
        rigidBodies.add(bone10,12);

        rigidBodies.add(bone11,13);
        rigidBodies.add(bone12,14);   
        rigidBodies.add(bone13,15);
        rigidBodies.add(bone14,16);
        rigidBodies.add(bone15,17);
        rigidBodies.add(bone16,18);
        rigidBodies.add(bone17,19);
        rigidBodies.add(bone18,20);
        rigidBodies.add(bone19,21);
        rigidBodies.add(bone20,22);
        rigidBodies.add(bone21,23);
        rigidBodies.add(bone22,24);
        rigidBodies.add(bone23,25);
        rigidBodies.add(bone24,26);           
    }
}
