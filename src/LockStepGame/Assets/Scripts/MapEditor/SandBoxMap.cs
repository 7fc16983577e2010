/*
 * Holds a sandbox map in memory for binary serialization: a name, an int-to-int property table and
 * four lists of placed-unit records. Each MapUnitRecord stores a prefab index, position, rotation,
 * team and its own property table. Positions and rotations are split into plain floats, so the
 * records hold only types that SandBoxMapPersister's binder accepts on load. getDeepCopy rebuilds
 * the map and every record with new dictionaries, so editing the copy leaves the original
 * untouched.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SandBoxMap
{
    public string mapName;
    public Dictionary<int,int> props;
    public List<MapUnitRecord> animals;
    public List<MapUnitRecord> buildingParts;
    public List<MapUnitRecord> landscapeItems;
    public List<MapUnitRecord> weaponItems;

    public SandBoxMap(string mapName)
    {
        this.mapName = mapName;
        props = new Dictionary<int, int>();
        // Initial values for properties 3, 4 and 5 on every new map; any other index is filled in
        // by getProp on first read.
        props[3] = 0;
        props[4] = 100000000;
        props[5] = 100000000;
        animals = new List<MapUnitRecord>();
        buildingParts = new List<MapUnitRecord>();
        landscapeItems = new List<MapUnitRecord>();
        weaponItems = new List<MapUnitRecord>();
    }

    /// <summary>
    /// Replaces the lists rather than clearing them, so a list obtained earlier keeps its old
    /// records.
    /// </summary>
    public void clearAllUnits()
    {
        animals = new List<MapUnitRecord>();
        buildingParts = new List<MapUnitRecord>();
        landscapeItems = new List<MapUnitRecord>();
        weaponItems = new List<MapUnitRecord>();
    }

    /// <summary>
    /// A missing index is stored as 1 before being returned, so reading a property adds it to props
    /// and it will be saved with the map.
    /// </summary>
    public int getProp(int index)
    {
        if (!props.ContainsKey(index)) {
            props[index] = 1;
        }
        return props[index];
    }

    public void setProp(int index, int value)
    {
        props[index] = value;
    }

    /// <summary>
    /// The constructor's default props are discarded and replaced by a copy of this map's table;
    /// each record is copied through MapUnitRecord.getDeepCopy.
    /// </summary>
    public SandBoxMap getDeepCopy()
    {
        SandBoxMap newMap = new SandBoxMap("");
        newMap.mapName = mapName;
        newMap.props = new Dictionary<int, int>(props);
        foreach (MapUnitRecord mapUnitRecord in animals)
        {
            newMap.animals.Add(mapUnitRecord.getDeepCopy());
        }
        foreach (MapUnitRecord mapUnitRecord in buildingParts)
        {
            newMap.buildingParts.Add(mapUnitRecord.getDeepCopy());
        }
        foreach (MapUnitRecord mapUnitRecord in landscapeItems)
        {
            newMap.landscapeItems.Add(mapUnitRecord.getDeepCopy());
        }
        foreach (MapUnitRecord mapUnitRecord in weaponItems)
        {
            newMap.weaponItems.Add(mapUnitRecord.getDeepCopy());
        }
        return newMap;
    }

    [System.Serializable]
    public class MapUnitRecord
    {
        public int unitPrefabIndex;
        /// <summary>
        /// Separate floats instead of Vector3 and Quaternion, which the binder in
        /// SandBoxMapPersister would reject because it allows only primitives, strings, these two
        /// classes and generic collections of them.
        /// </summary>
        float positionX;
        float positionY;
        float positionZ;
        float quaternionX;
        float quaternionY;
        float quaternionZ;
        float quaternionW;
        public Dictionary<int, int> props;
        int team;

        public MapUnitRecord(int unitPrefabIndex, Vector3 position, Quaternion quaternion, Dictionary<int, int> props, int team)
        {
            this.unitPrefabIndex = unitPrefabIndex;
            this.positionX = position.x;
            this.positionY = position.y;
            this.positionZ = position.z;
            this.quaternionX = quaternion.x;
            this.quaternionY = quaternion.y;
            this.quaternionZ = quaternion.z;
            this.quaternionW = quaternion.w;
            // The dictionary is kept by reference, so the caller's later changes show up in this
            // record; getDeepCopy passes a fresh copy so the two records do not share it.
            this.props = props;
            this.team = team;
        }

        public MapUnitRecord getDeepCopy()
        {
            // Builds the copy through the getters, which rebuild the Vector3 and Quaternion from
            // the stored floats.
            return new MapUnitRecord(getUnitPrefabIndex(),getPosition(),getQuaternion(),new Dictionary<int,int>(props),getTeam());
        }

        public int getUnitPrefabIndex()
        {
            return unitPrefabIndex;
        }
        public Vector3 getPosition()
        {
            return new Vector3(positionX,positionY,positionZ);
        }
        public Quaternion getQuaternion()
        {
            return new Quaternion(quaternionX,quaternionY,quaternionZ,quaternionW);
        }
        /// <summary>
        /// Unlike SandBoxMap.getProp, this does not add a default, so a missing index throws
        /// KeyNotFoundException.
        /// </summary>
        public int getProp(int index)
        {
            return props[index];
        }
        public int getTeam()
        {
            return team;
        }
    }
}
