using System;
using UnityEngine;

public class TheropodJointAngleCopy : MonoBehaviour
{
    //Object reference, tibiaL, to copy joint angle information from
    public Transform tibiaLRef;

    //Object reference, fibulaL, to copy joint angle information from
    public Transform fibulaLRef;

    //Object reference, footL, to copy joint angle information from
    public Transform footLRef;

    //Object reference, footL2, to copy joint angle information from
    public Transform footL2Ref;

    //Object reference, tibiaR, to copy joint angle information from
    public Transform tibiaRRef;

    //Object reference, fibulaR, to copy joint angle information from
    public Transform fibulaRRef;

    //Object reference, footR, to copy joint angle information from
    public Transform footRRef;

    //Object reference, footR2, to copy joint angle information from
    public Transform footR2Ref;

    //Object reference, upperArmL, to copy joint angle information from
    public Transform upperArmLRef;

    //Object reference, lowerArmL, to copy joint angle information from
    public Transform lowerArmLRef;

    //Object reference, upperArmR, to copy joint angle information from
    public Transform upperArmRRef;

    //Object reference, lowerArmR, to copy joint angle information from
    public Transform lowerArmRRef;

    //Object reference, neck, to copy joint angle information from
    public Transform neckRef;

    //Object reference, neck2, to copy joint angle information from
    public Transform neck2Ref;

    //Object reference, head, to copy joint angle information from
    public Transform headRef;

    //Object reference, jaw, to copy joint angle information from
    public Transform jawRef;

    //Object reference, frontSpine, to copy joint angle information from
    public Transform frontSpineRef;

    //Object reference, tail1, to copy joint angle information from
    public Transform tail1Ref;

    //Object reference, tail2, to copy joint angle information from
    public Transform tail2Ref;

    //Object reference, tail3, to copy joint angle information from
    public Transform tail3Ref;

    //Object reference, tail4, to copy joint angle information from
    public Transform tail4Ref;

    //Object reference, tail5, to copy joint angle information from
    public Transform tail5Ref;

    //The tibiaL ConfigurableJoint which has its angles set from tibiaLRef
    public ConfigurableJoint tibiaL;

    //The fibulaL ConfigurableJoint which has its angles set from fibulaLRef
    public ConfigurableJoint fibulaL;

    //The footL ConfigurableJoint which has its angles set from footLRef
    public ConfigurableJoint footL;

    //The footL2 ConfigurableJoint which has its angles set from footL2Ref
    public ConfigurableJoint footL2;

    //The tibiaR ConfigurableJoint which has its angles set from tibiaRRef
    public ConfigurableJoint tibiaR;

    //The fibulaR ConfigurableJoint which has its angles set from fibulaRRef
    public ConfigurableJoint fibulaR;

    //The footR ConfigurableJoint which has its angles set from footRRef
    public ConfigurableJoint footR;

    //The footR2 ConfigurableJoint which has its angles set from footR2Ref
    public ConfigurableJoint footR2;

    //The upperArmL ConfigurableJoint which has its angles set from upperArmLRef
    public ConfigurableJoint upperArmL;

    //The lowerArmL ConfigurableJoint which has its angles set from lowerArmLRef
    public ConfigurableJoint lowerArmL;

    //The upperArmR ConfigurableJoint which has its angles set from upperArmRRef
    public ConfigurableJoint upperArmR;

    //The lowerArmR ConfigurableJoint which has its angles set from lowerArmRRef
    public ConfigurableJoint lowerArmR;

    //The neck ConfigurableJoint which has its angles set from neckRef
    public ConfigurableJoint neck;

    //The neck2 ConfigurableJoint which has its angles set from neck2Ref
    public ConfigurableJoint neck2;

    //The head ConfigurableJoint which has its angles set from headRef
    public ConfigurableJoint head;

    //The jaw ConfigurableJoint which has its angles set from jawRef
    public ConfigurableJoint jaw;

    //The frontSpine ConfigurableJoint which has its angles set from frontSpineRef
    public ConfigurableJoint frontSpine;

    //The tail1 ConfigurableJoint which has its angles set from tail1Ref
    public ConfigurableJoint tail1;

    //The tail2 ConfigurableJoint which has its angles set from tail2Ref
    public ConfigurableJoint tail2;

    //The tail3 ConfigurableJoint which has its angles set from tail3Ref
    public ConfigurableJoint tail3;

    //The tail4 ConfigurableJoint which has its angles set from tail4Ref
    public ConfigurableJoint tail4;

    //The tail5 ConfigurableJoint which has its angles set from tail5Ref
    public ConfigurableJoint tail5;

    //Jaw axis converter, swaps the jaw's copied axis order
    public bool old;

    //Called once per fixed frame-rate frame
    private void FixedUpdate()
    {
        //If tibiaL ConfigurableJoint isn't null
        if (tibiaL != null)
        {
            //Copy tibiaL localEulerAngle rotations to target tibiaL ConfigurableJoint
            tibiaL.targetRotation = Quaternion.Euler(-tibiaLRef.localEulerAngles.x, -tibiaLRef.localEulerAngles.y, -tibiaLRef.localEulerAngles.z);
        }

        //If fibulaL ConfigurableJoint isn't null
        if (fibulaL != null)
        {
            //Copy fibulaL localEulerAngle rotations to target fibulaL ConfigurableJoint
            fibulaL.targetRotation = Quaternion.Euler(-fibulaLRef.localEulerAngles.y, -fibulaLRef.localEulerAngles.x, -fibulaLRef.localEulerAngles.z);
        }

        //If footL ConfigurableJoint isn't null
        if (footL != null)
        {
            //Copy footL localEulerAngle rotations to target footL ConfigurableJoint
            footL.targetRotation = Quaternion.Euler(-footLRef.localEulerAngles.y, -footLRef.localEulerAngles.x, -footLRef.localEulerAngles.z);
        }

        //If footL2 ConfigurableJoint isn't null
        if (footL2 != null)
        {
            //Copy footL2 localEulerAngle rotations to target footL2 ConfigurableJoint
            footL2.targetRotation = Quaternion.Euler(-footL2Ref.localEulerAngles.x, -footL2Ref.localEulerAngles.y, -footL2Ref.localEulerAngles.z);
        }

        //If tibiaR ConfigurableJoint isn't null
        if (tibiaR != null)
        {
            //Copy tibiaR localEulerAngle rotations to target tibiaR ConfigurableJoint
            tibiaR.targetRotation = Quaternion.Euler(-tibiaRRef.localEulerAngles.x, -tibiaRRef.localEulerAngles.y, -tibiaRRef.localEulerAngles.z);
        }

        //If fibulaR ConfigurableJoint isn't null
        if (fibulaR != null)
        {
            //Copy fibulaR localEulerAngle rotations to target fibulaR ConfigurableJoint
            fibulaR.targetRotation = Quaternion.Euler(-fibulaRRef.localEulerAngles.y, -fibulaRRef.localEulerAngles.x, -fibulaRRef.localEulerAngles.z);
        }

        //If footR ConfigurableJoint isn't null
        if (footR != null)
        {
            //Copy footR localEulerAngle rotations to target footR ConfigurableJoint
            footR.targetRotation = Quaternion.Euler(-footRRef.localEulerAngles.y, -footRRef.localEulerAngles.x, -footRRef.localEulerAngles.z);
        }

        //If footR2 ConfigurableJoint isn't null
        if (footR2 != null)
        {
            //Copy footR2 localEulerAngle rotations to target footR2 ConfigurableJoint
            footR2.targetRotation = Quaternion.Euler(-footR2Ref.localEulerAngles.x, -footR2Ref.localEulerAngles.y, -footR2Ref.localEulerAngles.z);
        }

        //If upperArmL ConfigurableJoint isn't null
        if (upperArmL != null)
        {
            //Copy upperArmL localEulerAngle rotations to target upperArmL ConfigurableJoint
            upperArmL.targetRotation = Quaternion.Euler(upperArmLRef.localEulerAngles.x, -upperArmLRef.localEulerAngles.y, upperArmLRef.localEulerAngles.z);
        }

        //If lowerArmL ConfigurableJoint isn't null
        if (lowerArmL != null)
        {
            //Copy lowerArmL localEulerAngle rotations to target lowerArmL ConfigurableJoint
            lowerArmL.targetRotation = Quaternion.Euler(-lowerArmLRef.localEulerAngles.x, -lowerArmLRef.localEulerAngles.y, -lowerArmLRef.localEulerAngles.z);
        }

        //If upperArmR ConfigurableJoint isn't null
        if (upperArmR != null)
        {
            //Copy upperArmR localEulerAngle rotations to target upperArmR ConfigurableJoint
            upperArmR.targetRotation = Quaternion.Euler(-upperArmRRef.localEulerAngles.x, -upperArmRRef.localEulerAngles.y, -upperArmRRef.localEulerAngles.z);
        }

        //If lowerArmR ConfigurableJoint isn't null
        if (lowerArmR != null)
        {
            //Copy lowerArmR localEulerAngle rotations to target lowerArmR ConfigurableJoint
            lowerArmR.targetRotation = Quaternion.Euler(-lowerArmRRef.localEulerAngles.x, -lowerArmRRef.localEulerAngles.y, -lowerArmRRef.localEulerAngles.z);
        }

        //If neck ConfigurableJoint isn't null
        if (neck != null)
        {
            //Copy neck localEulerAngle rotations to target neck ConfigurableJoint
            neck.targetRotation = Quaternion.Euler(-neckRef.localEulerAngles.x, -neckRef.localEulerAngles.y, -neckRef.localEulerAngles.z);
        }

        //If neck2 ConfigurableJoint isn't null
        if (neck2 != null)
        {
            //Copy neck2 localEulerAngle rotations to target neck2 ConfigurableJoint
            neck2.targetRotation = Quaternion.Euler(-neck2Ref.localEulerAngles.x, -neck2Ref.localEulerAngles.y, -neck2Ref.localEulerAngles.z);
        }

        //If head ConfigurableJoint isn't null
        if (head != null)
        {
            //Copy head localEulerAngle rotations to target head ConfigurableJoint
            head.targetRotation = Quaternion.Euler(-headRef.localEulerAngles.x, -headRef.localEulerAngles.y, -headRef.localEulerAngles.z);
        }

        //If jaw ConfigurableJoint isn't null
        if (jaw != null)
        {
            //Copy jaw localEulerAngle rotations to target jaw ConfigurableJoint
            if (old)
                jaw.targetRotation = Quaternion.Euler(-jawRef.localEulerAngles.y, -jawRef.localEulerAngles.z, -jawRef.localEulerAngles.x);
        }

        // The old flag makes exactly one of the two jaw assignments run each step. When old is
        // set, the axes are rotated: (-y, -z, -x).
        if (jaw != null)
        {
            //Copy jaw localEulerAngle rotations to target jaw ConfigurableJoint
            if (!old)
                jaw.targetRotation = Quaternion.Euler(-jawRef.localEulerAngles.x, -jawRef.localEulerAngles.y, -jawRef.localEulerAngles.z);
        }

        //If frontSpine ConfigurableJoint isn't null
        if (frontSpine != null)
        {
            //Copy frontSpine localEulerAngle rotations to target frontSpine ConfigurableJoint
            frontSpine.targetRotation = Quaternion.Euler(-frontSpineRef.localEulerAngles.x, -frontSpineRef.localEulerAngles.y, -frontSpineRef.localEulerAngles.z);
        }

        //If tail1 ConfigurableJoint isn't null
        if (tail1 != null)
        {
            //Copy tail1 localEulerAngle rotations to target tail1 ConfigurableJoint
            tail1.targetRotation = Quaternion.Euler(tail1Ref.localEulerAngles.x, -tail1Ref.localEulerAngles.y, tail1Ref.localEulerAngles.z);
        }

        //If tail2 ConfigurableJoint isn't null
        if (tail2 != null)
        {
            //Copy tail2 localEulerAngle rotations to target tail2 ConfigurableJoint
            tail2.targetRotation = Quaternion.Euler(tail2Ref.localEulerAngles.x, -tail2Ref.localEulerAngles.y, tail2Ref.localEulerAngles.z);
        }

        //If tail3 ConfigurableJoint isn't null
        if (tail3 != null)
        {
            //Copy tail3 localEulerAngle rotations to target tail3 ConfigurableJoint
            tail3.targetRotation = Quaternion.Euler(tail3Ref.localEulerAngles.x, -tail3Ref.localEulerAngles.y, tail3Ref.localEulerAngles.z);
        }

        //If tail4 ConfigurableJoint isn't null
        if (tail4 != null)
        {
            //Copy tail4 localEulerAngle rotations to target tail4 ConfigurableJoint
            tail4.targetRotation = Quaternion.Euler(tail4Ref.localEulerAngles.x, -tail4Ref.localEulerAngles.y, tail4Ref.localEulerAngles.z);
        }

        //If tail5 ConfigurableJoint isn't null
        if (tail5 != null)
        {
            //Copy tail5 localEulerAngle rotations to target tail5 ConfigurableJoint
            tail5.targetRotation = Quaternion.Euler(tail5Ref.localEulerAngles.x, -tail5Ref.localEulerAngles.y, tail5Ref.localEulerAngles.z);
        }
    }
}
