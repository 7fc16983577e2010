/*
 * Fills every IAnimal hook with a fixed placeholder so that a dummy target can stand in for an
 * animal. The extra-processing steps do nothing. Positions and directions are zero vectors, the
 * height reference is null, and price and prefab index are zero.
 */
using UnityEngine;

public class DummyEnemyAnimal : IAnimal
{
	public float getHealth()
	{
		return 1f;
	}

	protected override void processActivityMode()
	{
        
	}

	protected override void processAIMode()
	{
        
	}

	public override Vector3 getHeightReferencePos()
	{
		return new Vector3();
	}

	public override Transform getHeightReference()
	{
		return null;
	}

	protected override void extraStartProcessing()
	{
	}

	protected override void extraFixedUpdateProcessing()
	{
	}

	/// <summary>
	/// A fixed off-ground height threshold of 2 is handed back to the base class.
	/// </summary>
	protected override float heightConsideredOffGround()
	{
		return 2f;
	}

	protected override void offTheGroundExtraProcessing()
	{
	}

	protected override void processingFallingExtraProcessing()
	{
	}

	protected override void hitTheGroundExtraProcessing()
	{
	}

	/// <summary>
	/// Fixed separation of 1 for forced moves, whatever the destination.
	/// </summary>
	public override float forcedMoveFinalDestinationSeparation()
	{
		return 1f;
	}

	public override Vector3 forwardDirection()
	{
		return new Vector3();
	}

	public override float getPrice()
	{
		return 0;
	}

    public override int getPrefabIndex()
    {
        return 0;
    }

    /// <summary>
    /// Both alive-count hooks are empty, so spawning or removing a dummy never changes any alive
    /// count.
    /// </summary>
    public override void increaseAliveCount()
    {
    }

    public override void decreaseAliveCount()
    {
    }
}
