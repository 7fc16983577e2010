/*
 * Gives the shark a fixed starting health of 1450 and handles its death. On death it lowers the
 * alive count and sets the listed joints to the weak dead drive. It then turns on gravity and drag
 * 3 on all twelve bodies, and destroys the animators, the angle copier, the jaw bite and the 23
 * damage-taker objects, so the body goes limp and nothing drives it afterwards.
 */
using UnityEngine;

public class GreatWhiteSharkDamageProcessor : IDamageTakerProcessor
{
    public GreatWhiteSharkJointStrengthControl jointStrengthControl;
    public GreatWhiteSharkAngleCopy jointAngleCopy;
    public GreatWhiteSharkRigidBodyControl rigidBodyControl;
    public Animator bodyAnimator;
    public Animator headAnimator;

    public GameObject jawBite;
    public GameObject damageTaker1;
    public GameObject damageTaker2;
    public GameObject damageTaker3;
    public GameObject damageTaker4;
    public GameObject damageTaker5;
    public GameObject damageTaker6;
    public GameObject damageTaker7;
    public GameObject damageTaker8;
    public GameObject damageTaker9;
    public GameObject damageTaker10;
    public GameObject damageTaker11;
    public GameObject damageTaker12;
    public GameObject damageTaker13;
    public GameObject damageTaker14;
    public GameObject damageTaker15;
    public GameObject damageTaker16;
    public GameObject damageTaker17;
    public GameObject damageTaker18;
    public GameObject damageTaker19;
    public GameObject damageTaker20;
    public GameObject damageTaker21;
    public GameObject damageTaker22;
    public GameObject damageTaker23;

    public override void startExtraProcessing()
    {
        
    }

    public override void processDamageExtraExtra(float damage)
    {
       
    }

    public override float getDefaultInitHealth()
    {
        return 1450.0f;
    }

    public override void processDeathExtra()
    {
        // Weakening the joints comes before destroying jointAngleCopy, whose joint fields
        // breakAllLimbs reads; Destroy takes effect only at the end of the frame.
        animalScript.decreaseAliveCount();
        jointStrengthControl.breakAllLimbs();

        // Turns gravity on for every shark body so the corpse falls.
        rigidBodyControl.finTop.useGravity = true;
        rigidBodyControl.finBottom.useGravity = true;
        rigidBodyControl.tail3.useGravity = true;
        rigidBodyControl.tail2.useGravity = true;
        rigidBodyControl.backSpine.useGravity = true;
        rigidBodyControl.frontSpine.useGravity = true;
        rigidBodyControl.frontSpine2.useGravity = true;
        rigidBodyControl.topFin.useGravity = true;
        rigidBodyControl.leftFin.useGravity = true;
        rigidBodyControl.rightFin.useGravity = true;
        rigidBodyControl.head.useGravity = true;
        rigidBodyControl.jaw.useGravity = true;

        // A drag of 3 on each body slows that fall and damps leftover motion.
        rigidBodyControl.finTop.drag = 3.0F;
        rigidBodyControl.finBottom.drag = 3.0F;
        rigidBodyControl.tail3.drag = 3.0F;
        rigidBodyControl.tail2.drag = 3.0F;
        rigidBodyControl.backSpine.drag = 3.0F;
        rigidBodyControl.frontSpine.drag = 3.0F;
        rigidBodyControl.frontSpine2.drag = 3.0F;
        rigidBodyControl.topFin.drag = 3.0F;
        rigidBodyControl.leftFin.drag = 3.0F;
        rigidBodyControl.rightFin.drag = 3.0F;
        rigidBodyControl.head.drag = 3.0F;
        rigidBodyControl.jaw.drag = 3.0F;

        // Without the animators and the angle copier, joint targets stop updating and the weak
        // drives are left acting on their own.
        Destroy(bodyAnimator);
        Destroy(headAnimator);
        Destroy(jointAngleCopy);

        // Removes the jaw bite object and every damage-taker object along with their components.
        Destroy(jawBite);
        Destroy(damageTaker1);
        Destroy(damageTaker2);
        Destroy(damageTaker3);
        Destroy(damageTaker4);
        Destroy(damageTaker5);
        Destroy(damageTaker6);
        Destroy(damageTaker7);
        Destroy(damageTaker8);
        Destroy(damageTaker9);
        Destroy(damageTaker10);
        Destroy(damageTaker11);
        Destroy(damageTaker12);
        Destroy(damageTaker13);
        Destroy(damageTaker14);
        Destroy(damageTaker15);
        Destroy(damageTaker16);
        Destroy(damageTaker17);
        Destroy(damageTaker18);
        Destroy(damageTaker19);
        Destroy(damageTaker20);
        Destroy(damageTaker21);
        Destroy(damageTaker22);
        Destroy(damageTaker23);
    }
}
