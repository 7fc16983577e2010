/*
 * Sizes the placement highlight and its trigger box to a building prefab's extents, so both span
 * from the local origin to (xLength, yLength, zLength).
 */
using UnityEngine;

public class BuildingPrefabHighlight : MonoBehaviour
{
    public BoxCollider boxCollider;
    public Transform blue;
    public Transform red;

    public void setDimensations(float xLength, float yLength, float zLength)
    {
        // The collider is 0.2 shorter and its center is lifted by 0.1, so it spans from 0.2 up to
        // yLength. With yLength 3 it has size 2.8 and center 1.6, which covers 0.2 to 3.0.
        boxCollider.size = new Vector3(xLength, yLength - 0.2f, zLength);
        boxCollider.center = new Vector3(xLength / 2f, yLength / 2f + 0.1f, zLength / 2f);
        // Both markers get the full size and are centered at half of each length.
        blue.localScale = new Vector3(xLength, yLength, zLength);
        blue.localPosition = new Vector3(xLength / 2f, yLength / 2f, zLength / 2f);
        red.localScale = new Vector3(xLength, yLength, zLength);
        red.localPosition = new Vector3(xLength / 2f, yLength / 2f, zLength / 2f);
    }
}
