using UnityEngine;

public class AnimalLock : MonoBehaviour
{
    public UnitIconSkin UnitIconSkin;
    public GameObject LockGuide;

	// Use this for initialization
	void Start ()
    {
        int index = UnitIconSkin.unitPrefabIndex;

        // The lock overlay stays visible only while the unit's item is not yet available.
        gameObject.SetActive(SingletonMonoBehaviour<SaveManager>.Instance.IsItemAvailable(index) == false);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
