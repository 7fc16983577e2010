/*
 * When enabled, blends the front and back leg animators into their walk states and plays both at
 * 1.5 times normal speed.
 */
using UnityEngine;

public class MAtest : MonoBehaviour
{
    public Animator HeadAnimator;
    public Animator frontLegsAnimator;
    public Animator backLegsAnimator;

    public Rigidbody backSpineRigidBody;
    public Rigidbody frontSpineRigidBody;

    public Rigidbody leftLegRigidBody1;
    public Rigidbody leftLegRigidBody2;
    public Rigidbody leftLegRigidBody3;


    public Rigidbody rightLegRigidBody1;
    public Rigidbody rightLegRigidBody2;
    public Rigidbody rightLegRigidBody3;

   
    public void OnEnable()
    {
        // The 0.5 is a normalized transition length, meaning half of the target state's length.
        frontLegsAnimator.CrossFade("FrontWalk", 0.5f);
        backLegsAnimator.CrossFade("BackWalk", 0.5f);
        frontLegsAnimator.speed = 1.5f;
        backLegsAnimator.speed = 1.5f;
    }

   
    // Update is called once per frame
    void Update()
    {
        
    }

    
}
