using UnityEngine;

public class RigidBodyMap 
{
    private TwoWayMap<Rigidbody, int> rigidBodies;
    private int index;

    public RigidBodyMap()
    {
        rigidBodies = new TwoWayMap<Rigidbody, int>();
        index = 1;
    }

    public void add(Rigidbody rigidBody, int index)
    {
        if(rigidBody != null && rigidBody.ToString() != "null")
        {
            rigidBodies.add(rigidBody, index);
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
