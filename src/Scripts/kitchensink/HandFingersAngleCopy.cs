/*
 * Each physics step, copies the local rotation of up to 28 reference transforms onto 28 matching
 * target transforms, so the target hand takes the same finger pose as the reference hand. There
 * are eight three-segment fingers and two two-segment thumbs. Each pair is checked and copied on
 * its own, so a missing slot skips only that pair. Only rotation is copied: position and scale of
 * the targets are never touched.
 */
using UnityEngine;

public class HandFingersAngleCopy : MonoBehaviour
{
    /// <summary>
    /// Source segments, read but never written. Each field here pairs with the same name without
    /// the Ref suffix in the target list below.
    /// </summary>
    public Transform finger1ARef;
    public Transform finger1BRef;
    public Transform finger1CRef;
    public Transform finger2ARef;
    public Transform finger2BRef;
    public Transform finger2CRef;
    public Transform finger3ARef;
    public Transform finger3BRef;
    public Transform finger3CRef;
    public Transform finger4ARef;
    public Transform finger4BRef;
    public Transform finger4CRef;
    public Transform finger5ARef;
    public Transform finger5BRef;
    public Transform finger5CRef;
    public Transform finger6ARef;
    public Transform finger6BRef;
    public Transform finger6CRef;
    public Transform finger7ARef;
    public Transform finger7BRef;
    public Transform finger7CRef;
    public Transform finger8ARef;
    public Transform finger8BRef;
    public Transform finger8CRef;
    /// <summary>
    /// The thumbs have only A and B segments, so the hand has 28 pairs in all rather than 30.
    /// </summary>
    public Transform thumb1ARef;
    public Transform thumb1BRef;
    public Transform thumb2ARef;
    public Transform thumb2BRef;

    /// <summary>
    /// Target segments whose local rotation is overwritten every physics step. Any other code that
    /// rotates them is undone at the next step.
    /// </summary>
    public Transform finger1A;
    public Transform finger1B;
    public Transform finger1C;
    public Transform finger2A;
    public Transform finger2B;
    public Transform finger2C;
    public Transform finger3A;
    public Transform finger3B;
    public Transform finger3C;
    public Transform finger4A;
    public Transform finger4B;
    public Transform finger4C;
    public Transform finger5A;
    public Transform finger5B;
    public Transform finger5C;
    public Transform finger6A;
    public Transform finger6B;
    public Transform finger6C;
    public Transform finger7A;
    public Transform finger7B;
    public Transform finger7C;
    public Transform finger8A;
    public Transform finger8B;
    public Transform finger8C;
    public Transform thumb1A;
    public Transform thumb1B;
    public Transform thumb2A;
    public Transform thumb2B;
    
    /// <summary>
    /// Runs at the physics rate rather than once per rendered frame. The pairs do not depend on
    /// each other, so their order does not matter unless a target is also assigned as another
    /// pair's reference.
    /// </summary>
    void FixedUpdate()
    {
        // Unity's overloaded equality makes an unassigned or destroyed Transform compare equal to
        // null, so leaving either side of a pair empty just skips that pair without an error.
        if (finger1A != null && finger1ARef != null)
        {
            // The angles are relative to each bone's parent, so the world orientation matches the
            // reference only if the two parents are oriented alike. For example, a reference at
            // (10, 0, 350) gives the target (10, 0, 350), that is 10 degrees about x and -10 about
            // z.
            finger1A.localEulerAngles = finger1ARef.localEulerAngles;
        }
        if (finger1B != null && finger1BRef != null)
        {
            finger1B.localEulerAngles = finger1BRef.localEulerAngles;
        }
        if (finger1C != null && finger1CRef != null)
        {
            finger1C.localEulerAngles = finger1CRef.localEulerAngles;
        }


        if (finger2A != null && finger2ARef != null)
        {
            finger2A.localEulerAngles = finger2ARef.localEulerAngles;
        }
        if (finger2B != null && finger2BRef != null)
        {
            finger2B.localEulerAngles = finger2BRef.localEulerAngles;
        }
        if (finger2C != null && finger2CRef != null)
        {
            finger2C.localEulerAngles = finger2CRef.localEulerAngles;
        }



        if (finger3A != null && finger3ARef != null)
        {
            finger3A.localEulerAngles = finger3ARef.localEulerAngles;
        }
        if (finger3B != null && finger3BRef != null)
        {
            finger3B.localEulerAngles = finger3BRef.localEulerAngles;
        }
        if (finger3C != null && finger3CRef != null)
        {
            finger3C.localEulerAngles = finger3CRef.localEulerAngles;
        }



        if (finger4A != null && finger4ARef != null)
        {
            finger4A.localEulerAngles = finger4ARef.localEulerAngles;
        }
        if (finger4B != null && finger4BRef != null)
        {
            finger4B.localEulerAngles = finger4BRef.localEulerAngles;
        }
        if (finger4C != null && finger4CRef != null)
        {
            finger4C.localEulerAngles = finger4CRef.localEulerAngles;
        }





        if (finger5A != null && finger5ARef != null)
        {
            finger5A.localEulerAngles = finger5ARef.localEulerAngles;
        }
        if (finger5B != null && finger5BRef != null)
        {
            finger5B.localEulerAngles = finger5BRef.localEulerAngles;
        }
        if (finger5C != null && finger5CRef != null)
        {
            finger5C.localEulerAngles = finger5CRef.localEulerAngles;
        }



        if (finger6A != null && finger6ARef != null)
        {
            finger6A.localEulerAngles = finger6ARef.localEulerAngles;
        }
        if (finger6B != null && finger6BRef != null)
        {
            finger6B.localEulerAngles = finger6BRef.localEulerAngles;
        }
        if (finger6C != null && finger6CRef != null)
        {
            finger6C.localEulerAngles = finger6CRef.localEulerAngles;
        }



        if (finger7A != null && finger7ARef != null)
        {
            finger7A.localEulerAngles = finger7ARef.localEulerAngles;
        }
        if (finger7B != null && finger7BRef != null)
        {
            finger7B.localEulerAngles = finger7BRef.localEulerAngles;
        }
        if (finger7C != null && finger7CRef != null)
        {
            finger7C.localEulerAngles = finger7CRef.localEulerAngles;
        }



        if (finger8A != null && finger8ARef != null)
        {
            finger8A.localEulerAngles = finger8ARef.localEulerAngles;
        }
        if (finger8B != null && finger8BRef != null)
        {
            finger8B.localEulerAngles = finger8BRef.localEulerAngles;
        }
        if (finger8C != null && finger8CRef != null)
        {
            finger8C.localEulerAngles = finger8CRef.localEulerAngles;
        }




        // Thumb pairs follow the same rule as the fingers: both sides must be assigned or the
        // segment is left as it is.
        if (thumb1A != null && thumb1ARef != null)
        {
            thumb1A.localEulerAngles = thumb1ARef.localEulerAngles;
        }
        if (thumb1B != null && thumb1BRef != null)
        {
            thumb1B.localEulerAngles = thumb1BRef.localEulerAngles;
        }
        if (thumb2A != null && thumb2ARef != null)
        {
            thumb2A.localEulerAngles = thumb2ARef.localEulerAngles;
        }
        if (thumb2B != null && thumb2BRef != null)
        {
            thumb2B.localEulerAngles = thumb2BRef.localEulerAngles;
        }
    }
}
