/*
 * Pairs a prefab name with a sandbox map unit record; both are set only by the constructor and
 * read through getters.
 */
using UnityEngine;

[System.Serializable]
public class WeaponisedAnimalPrefab {
	
	private string prefabName;
	private SandBoxMap.MapUnitRecord animalRecord;

	public WeaponisedAnimalPrefab(string prefabName, SandBoxMap.MapUnitRecord animalRecord){
		this.prefabName = prefabName;
		this.animalRecord = animalRecord;
	}

	public string getName(){
		return prefabName;
	}

	public SandBoxMap.MapUnitRecord getAnimalRecord(){
		return animalRecord;
	}
}
