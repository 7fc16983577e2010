/*
 * Loads a saved building prefab from a file with initUnpacker, and on enable rebuilds its blocks
 * around this object's transform. Each block record is instantiated under buildingBlockItems, then
 * moved, scaled and turned in three steps: it is shifted so the prefab origin lands on this
 * object, its offset is scaled by scale, and it is rotated by this object's yaw. Spawner blocks
 * also get references and spawn settings. initUnpacker must run before the component is enabled,
 * because OnEnable reads buildingPrefab.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class BuildingPrefabUnpacker : MonoBehaviour
{
	public float scale;
	public PrefabsManager prefabsManager;
	public SandboxMainScript mainScript;
	public Transform buildingBlockItems;
	public Transform spawnedItems;

	private BuildingPrefab buildingPrefab;

	// Use this for initialization
	void OnEnable ()
	{
		foreach (SandBoxMap.MapUnitRecord buildingBlockRecord in buildingPrefab.getBuildingBlockRecords()) {
			GameObject unit = prefabsManager.createUnit (buildingBlockRecord, MapUnitRecordUtil.getBuildingScale (buildingBlockRecord) * scale);
			unit.transform.parent = buildingBlockItems;

			// Shifts the stored position so the prefab origin lands on this object, e.g. origin
			// (10,0,10), block (12,0,10), object at (0,0,0) gives (2,0,0).
			unit.transform.position = unit.transform.position + transform.position - buildingPrefab.getOrigin ();
			// Scales the offset from this object, so with scale 0.5 the (2,0,0) above becomes
			// (1,0,0).
			unit.transform.position = (unit.transform.position - this.transform.position) * scale + this.transform.position;
			unit.transform.RotateAround (transform.position, Vector3.up, transform.eulerAngles.y);

			BuildingBlock block = unit.GetComponent<BuildingBlock> ();
			block.disableBlock ();
			// The same combined factor passed to createUnit, record scale times unpacker scale.
			block.Scale = MapUnitRecordUtil.getBuildingScale (buildingBlockRecord) * scale;
			if (MapUnitRecordUtil.getIsStatic (buildingBlockRecord)) {
				block.setStatic ();
			}

			// Only blocks carrying a Spawner get the scene references and the spawn settings
			// copied from the record.
			Spawner spawnerScript = unit.GetComponent<Spawner>();
			if (spawnerScript != null) {
				spawnerScript.spawnedItems = spawnedItems;
				spawnerScript.prefabsManager = prefabsManager;
				spawnerScript.mainScript = mainScript;
				spawnerScript.team = MapUnitRecordUtil.getSpawnerTeam (buildingBlockRecord);
				spawnerScript.unitPrefabIndex = MapUnitRecordUtil.getSpawnerPrefabIndex(buildingBlockRecord);
				spawnerScript.maxUnitsToBeSpawned = MapUnitRecordUtil.getSpawnerTotalCount(buildingBlockRecord);
				spawnerScript.maxUnitsOfThisTypeAtAGivenTime = MapUnitRecordUtil.getMaxSimultaneous(buildingBlockRecord);
				spawnerScript.maxUnitsOfAnyTypeAtAGivenTime = MapUnitRecordUtil.getMaxTeamCount(buildingBlockRecord);
				spawnerScript.initialSpawnDelay = MapUnitRecordUtil.getInitialDelay(buildingBlockRecord);
				spawnerScript.spawnPeriod = MapUnitRecordUtil.getDelay(buildingBlockRecord);
				spawnerScript.removeCorpses = MapUnitRecordUtil.getRemoveCorpses(buildingBlockRecord);
				spawnerScript.canBeDeactivated = MapUnitRecordUtil.getCanBeDeactivated(buildingBlockRecord);
				spawnerScript.AIMode = MapUnitRecordUtil.getSpawnerAIOverride(buildingBlockRecord);
				spawnerScript.maxDetectionRange = MapUnitRecordUtil.getSpawnerMaxDetectionRange(buildingBlockRecord);
				spawnerScript.HPMultiplier = MapUnitRecordUtil.getSpawnerHPMultiplier(buildingBlockRecord);
				spawnerScript.damageMultiplier = MapUnitRecordUtil.getSpawnerDamageMultiplier (buildingBlockRecord);
			}
		}
		// Turning itself off makes this a one-shot build; enabling the component again would
		// create a second copy of every block.
		this.enabled = false;
	}

	public void initUnpacker(string filePath) {
		BinaryFormatter bf = new BinaryFormatter ();
		// The binder is set before Deserialize so type lookup goes through PrefabTypeBinder.
		bf.Binder = new WeaponisedAnimalPrefabsLoader.PrefabTypeBinder ();
		FileStream file = File.Open (filePath, FileMode.Open);
		buildingPrefab = (BuildingPrefab)bf.Deserialize (file);
		file.Close ();
	}

	public BuildingPrefab getBuildingPrefab() {
		return buildingPrefab;
	}
}
