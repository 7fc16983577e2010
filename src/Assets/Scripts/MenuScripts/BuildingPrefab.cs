/*
 * Serializable bundle of a saved building: its name, the records of each block in it, and the
 * corner and size of its bounding box. Instances are written with BinaryFormatter and read back
 * when the prefab is placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BuildingPrefab 
{
    private List<SandBoxMap.MapUnitRecord> buildingBlockRecords;
    /// <summary>
    /// The origin is kept as three separate floats and rebuilt into a new Vector3 by getOrigin on
    /// each call.
    /// </summary>
    private float xOrigin, yOrigin, zOrigin;
    /// <summary>
    /// Extents along each axis measured from the origin corner. They are whatever was passed in,
    /// with no check that they are positive.
    /// </summary>
    private float xLength, yLength, zLength;
    private string prefabName;

    public BuildingPrefab(string prefabName, List<SandBoxMap.MapUnitRecord> buildingBlockRecords, Vector3 prefabOrigin, 
        float xLength, float yLength, float zLength)
    {
        this.prefabName = prefabName;
        this.buildingBlockRecords = buildingBlockRecords;
        xOrigin = prefabOrigin.x;
        yOrigin = prefabOrigin.y;
        zOrigin = prefabOrigin.z;
        this.xLength = xLength;
        this.yLength = yLength;
        this.zLength = zLength;
    }

    public string getName()
    {
        return prefabName;
    }

    public List<SandBoxMap.MapUnitRecord> getBuildingBlockRecords()
    {
        // Returns the stored list itself, so changes the caller makes show up in this prefab.
        return buildingBlockRecords;
    }

    public float getXLength()
    {
        return xLength;
    }

    public float getYLength()
    {
        return yLength;
    }

    public float getZLength()
    {
        return zLength;
    }

    public Vector3 getOrigin()
    {
        return new Vector3(xOrigin, yOrigin, zOrigin);
    }
}
