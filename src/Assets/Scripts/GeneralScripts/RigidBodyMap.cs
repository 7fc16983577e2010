/*
 * Keeps a two-way lookup between Rigidbody components and integer indexes, so a body can be found
 * from its index and an index from its body. Bodies are added either at a given index or at the
 * next automatic index, and the named constants give fixed indexes from 1 to 18.
 */
using UnityEngine;

public class RigidBodyMap 
{
    public static class RigidBodyName
    {
        public const int TIBIA_BACK_L = 1;
        public const int FIBULA_BACK_L = 2;
        public const int FOOT_BACK_L = 3;
        public const int TIBIA_BACK_R = 4;
        public const int FIBULA_BACK_R = 5;
        public const int FOOT_BACK_R = 6;
        public const int TIBIA_FRONT_L = 7;
        public const int FIBULA_FRONT_L = 8;
        public const int FOOT_FRONT_L = 9;
        public const int TIBIA_FRONT_R = 10;
        public const int FIBULA_FRONT_R = 11;
        public const int FOOT_FRONT_R = 12;
        public const int HEAD = 13;
        public const int BACK_SPINE_RIGID_BODY = 14;
        public const int FRONT_SPINE_RIGID_BODY = 15;
        public const int JAW = 16;
        public const int TAIL1 = 17;
        public const int TAIL2 = 18;
    }

    /// <summary>
    /// Holds both directions of the pairing; lookups, membership checks and the count all go
    /// through it.
    /// </summary>
    private TwoWayMap<Rigidbody, int> rigidBodies;
    /// <summary>
    /// Next automatic index; it starts at 1 and always stays above the highest index added so far.
    /// </summary>
    private int index;

    public RigidBodyMap()
    {
        rigidBodies = new TwoWayMap<Rigidbody, int>();
        index = 1;
    }

    public void add(Rigidbody rigidBody, int index)
    {
        // A null body, or one whose ToString gives "null", is skipped, and the counter is left
        // unchanged.
        if(rigidBody != null && rigidBody.ToString() != "null")
        {
            rigidBodies.add(rigidBody, index);
            // Raises the automatic counter past an explicit index, so a later add without an index
            // does not reuse it: add(rb, 7) while the counter is 3 sets it to 8, while add(rb, 2)
            // leaves it at 3.
            if(index + 1 > this.index)
            {
                this.index = index + 1;
            }
        }
    }

    public void add(Rigidbody rigidBody)
    {
        if (rigidBody != null && rigidBody.ToString() != "null")
        {
            // The body takes the current counter value, and the counter then moves on by one.
            rigidBodies.add(rigidBody, index);
            index++;
        }
    }

    public int getIndex(Rigidbody rigidBody)
    {
        return rigidBodies.getByKey(rigidBody);
    }

    public Rigidbody getRigidBody(int index)
    {
        return rigidBodies.getByValue(index);
    }

    public bool containsRigidBody(Rigidbody rigidBody)
    {
        return rigidBodies.containsKey(rigidBody);
    }

    public bool containsIndex(int index)
    {
        return rigidBodies.containsValue(index);
    }

    public int count()
    {
        return rigidBodies.count();
    }
}
