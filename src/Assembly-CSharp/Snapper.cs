/*
 * Snaps a point onto a grid of block-sized slots across this object's box collider face and
 * returns the world position for the block.
 */
using UnityEngine;

public class Snapper : MonoBehaviour
{
	private float xSideLength;

	private float zSideLength;

	private void Start()
	{
		xSideLength = GetComponent<BoxCollider>().size.x;
		zSideLength = GetComponent<BoxCollider>().size.z;
	}

	public Vector3 getSnapPosition(Vector3 point, float blockWidth, float blockHeight)
	{
		Vector3 localPoint = base.transform.InverseTransformPoint(point);
		// Block width converted to the collider's local units through the grandparent's x scale.
		float localBlockWidth = blockWidth / base.transform.parent.parent.localScale.x;
		// The 0.001 tolerance keeps an exact fit from rounding up. Example: side 4 and width 1
		// give 4 slots from 0.5, step 1, so local x 2.3 falls in slot 2 at 2.5.
		int xCount = Mathf.CeilToInt(xSideLength / localBlockWidth - 0.001f);
		float snapX;
		if (xCount == 1)
		{
			snapX = xSideLength / 2f;
		}
		else
		{
			float xStart = localBlockWidth / 2f;
			float xStep = (xSideLength - localBlockWidth / 2f - xStart) / (float)(xCount - 1);
			int xIndex = Mathf.FloorToInt(localPoint.x / xSideLength * (float)xCount);
			snapX = xStart + (float)xIndex * xStep;
		}
		int zCount = Mathf.CeilToInt(zSideLength / localBlockWidth - 0.001f);
		float snapZ;
		if (zCount == 1)
		{
			snapZ = zSideLength / 2f;
		}
		else
		{
			float zStart = localBlockWidth / 2f;
			float zStep = (zSideLength - localBlockWidth / 2f - zStart) / (float)(zCount - 1);
			int zIndex = Mathf.FloorToInt(localPoint.z / zSideLength * (float)zCount);
			snapZ = zStart + (float)zIndex * zStep;
		}
		Vector3 result;
		// Upward face places the point on it, downward face drops it by blockHeight, and a side
		// face lowers it by half a block width.
		if (base.transform.up.y > 0.5f)
		{
			result = base.transform.TransformPoint(new Vector3(snapX, 0f, snapZ));
		}
		else if (base.transform.up.y < -0.5f)
		{
			result = base.transform.TransformPoint(new Vector3(snapX, 0f, snapZ)) - new Vector3(0f, blockHeight, 0f);
		}
		else
		{
			result = base.transform.TransformPoint(new Vector3(snapX, localBlockWidth / 2f, snapZ)) - new Vector3(0f, blockWidth / 2f, 0f);
		}
		return result;
	}
}
