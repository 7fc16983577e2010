/*
 * Spawns one weaponised animal from a saved prefab file at this object's position. initUnpacker
 * reads the file first. Enabling the component then builds the animal in OnEnable, applies the
 * stored AI, range, health, damage and scale overrides, puts it on the selected team with AI off,
 * and attaches the saved weapons.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class WeaponisedAnimalPrefabUnpacker : MonoBehaviour
{
    public PrefabsManager prefabsManager;
    public SandboxMainScript mainScript;
    public Transform animals;
    private WeaponisedAnimalPrefab wepAnimPrefab;


    private void OnEnable()
    {
        // wepAnimPrefab is set only by initUnpacker, so that must have run before the component is
        // enabled.
        SandBoxMap.MapUnitRecord r = this.wepAnimPrefab.getAnimalRecord();
        GameObject animalObj = prefabsManager.createUnit(r, MapUnitRecordUtil.getAnimScale(r));

        animalObj.transform.parent = animals;
        animalObj.transform.position = transform.position;
        animalObj.transform.rotation = transform.rotation;

        IAnimal animal = animalObj.GetComponent<IAnimal>();
        AnimalPropsOverride animalPropsOverride = animalObj.GetComponent<AnimalPropsOverride>();
        animalPropsOverride.forceInit();
        animalPropsOverride.setAIMode(MapUnitRecordUtil.getAIOverride(r));
        animalPropsOverride.setMaxDetectionRange(MapUnitRecordUtil.getMaxDetectionRange(r));
        animalPropsOverride.setHPMultiplier(MapUnitRecordUtil.getHPMultiplier(r));
        animalPropsOverride.setDamageMultiplier(MapUnitRecordUtil.getDamageMultiplier(r));
        animalPropsOverride.setScale(MapUnitRecordUtil.getAnimScale(r));

        animal.setTeam(mainScript.getSelectedTeam());
        animal.turnOffAI();
        animal.pathFindingScript.setMainScript(mainScript);
        animal.rigidBodyControlScript.setPrefabManager(prefabsManager);
        animal.rigidBodyControlScript.init();
        List<AttachedWeaponInfo> attachedWeps = MapUnitRecordUtil.getAttachedWeapons(r);
        foreach (AttachedWeaponInfo info in attachedWeps)
        {
            animal.rigidBodyControlScript.attachWeapon(info);
        }

        // Because the component disables itself, each later enable spawns one more animal from the
        // same loaded prefab.
        this.enabled = false;
    }

    public void initUnpacker(string filePath)
    {
        FileStream file = File.Open(filePath, FileMode.Open);
        BinaryFormatter bf = new BinaryFormatter();
        // The binder limits which types the file may deserialize into.
        bf.Binder = new WeaponisedAnimalPrefabsLoader.PrefabTypeBinder();
        this.wepAnimPrefab = (WeaponisedAnimalPrefab)bf.Deserialize(file);
        file.Close();
    }
}
