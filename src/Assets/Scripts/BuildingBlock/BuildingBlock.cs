/*
 * Switches a placeable block between a held state and a released state. When held, physics is
 * frozen, snap points are shown and any Spawner is paused; when released, gravity is back on. A
 * block marked with setStatic before enableBlock is instead locked in place on release. Its
 * NavMeshObstacle is removed, and it and its direct children become static on layer 12. Its
 * Rigidbody is kept kinematic for gates and destroyed otherwise.
 */
using UnityEngine;
using UnityEngine.AI;

public class BuildingBlock : MonoBehaviour {

	public int prefabIndex; // the blocks identity index
	public float height; //for the ground blocks when relocating position
	public bool isGate;
    public GameObject snappers;
    public NavMeshObstacle navMeshObstacle;

	private bool isStaticFlag;
	private Rigidbody blockRigidBody;
	private float scale;
	private Spawner spawner;
	public GameObject crossColliders;

    private void OnEnable()
    {
        // Both lookups are cached on every enable. spawner stays null on blocks without a Spawner,
        // which the null checks below allow for.
        blockRigidBody = GetComponent<Rigidbody>();
        spawner = GetComponent<Spawner>();
    }

    public void disableBlock()
    {
        blockRigidBody.useGravity = false;
        blockRigidBody.isKinematic = true;
        if (snappers != null)
        {
            snappers.SetActive(true);
        }

		if (spawner != null)
		{
            spawner.disableSpawner();
		}
    }

	public void DisableCrossCollider() {
		if (crossColliders) {
			crossColliders.gameObject.SetActive(false);
		}
		// The object is deactivated first so the colliders stop acting at once, since Destroy only
		// takes effect at the end of the frame.
		Destroy(crossColliders);
	}

    public void enableBlock()
    {
        blockRigidBody.useGravity = true;
        blockRigidBody.isKinematic = false;
        if (snappers != null)
        {
            snappers.SetActive(false);
        }

		if (spawner != null)
		{
            spawner.enableSpawner();
		}

		if (isStaticFlag) // once the block is set it has to be static and not be falling down
		{
            Destroy(navMeshObstacle);
            gameObject.isStatic = true;
            gameObject.layer = 12;

            if (isGate)
			{
                blockRigidBody.useGravity = false;
                blockRigidBody.isKinematic = true;
            }
            else
			{
                Destroy(blockRigidBody);
            }

            foreach(Transform child in transform)
			{
                child.gameObject.isStatic = true;
                child.gameObject.layer = 12;
            }
		}
    }

	public bool isStatic() {
		return isStaticFlag;
	}

    public void setStatic()
    {
        isStaticFlag = true;
    }

    public float Scale { get => scale; set => scale = value; }
}
