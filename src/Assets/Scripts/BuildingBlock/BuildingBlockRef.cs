/*
 * Returns the GameObject assigned to buildingBlock, letting other code reach the block from this
 * object.
 */
using UnityEngine;

public class BuildingBlockRef : MonoBehaviour
{
    public GameObject buildingBlock;

    public GameObject getBuildingBlock()
    {
        return buildingBlock;
    }
}
