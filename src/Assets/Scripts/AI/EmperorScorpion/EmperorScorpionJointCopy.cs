/*
 * Makes the scorpion's two arm joints follow animated arm transforms. Every FixedUpdate, each
 * joint's targetRotation is set to the inverse of its reference's local rotation, with x, y and z
 * negated and w kept. A destroyed or unassigned joint is skipped.
 */
using UnityEngine;
using UnityEngine.Serialization;
using static Util;


public class EmperorScorpionJointCopy : MonoBehaviour
{
    public Transform armRRef;
    public Transform armLRef;
    public ConfigurableJoint armR;
    public ConfigurableJoint armL;

    void FixedUpdate()
    {
        if (armR != null)
        {
            armR.targetRotation = new Quaternion(-armRRef.localRotation.x, -armRRef.localRotation.y, -armRRef.localRotation.z, armRRef.localRotation.w);    
        }

        if (armL != null)
        {
            armL.targetRotation = new Quaternion(-armLRef.localRotation.x, -armLRef.localRotation.y, -armLRef.localRotation.z, armLRef.localRotation.w);    
        }
    }
}
