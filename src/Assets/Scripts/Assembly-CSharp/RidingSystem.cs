/*
 * Lets the player ride a selected animal. Pressing the FPS key while exactly one animal is
 * selected moves the player object onto that animal's follow camera. Awake stores the component in
 * the static instance.
 */
using UnityEngine;

public class RidingSystem : MonoBehaviour {

	public static RidingSystem instance;
	private int state;
	public UnitSelector unitSelector;
	public GameObject player;

	private IAnimal animal;

	public void Awake(){
		instance = this;
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(GameSettings.getFPSKey()) && state == 0 && unitSelector.getSelectedAnimals().Count == 1){
			animal = unitSelector.getSelectedAnimals()[0];
			GameObject followCamera = animal.getFollowCamera();
			// An animal without a follow camera is skipped and state stays 0, so the key can be
			// tried again.
			if(followCamera != null){
				player.layer = 27;
				player.transform.parent = followCamera.transform;
				player.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				player.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
				// State 1 blocks later key presses, and nothing in this class sets it back to 0.
				state = 1;
			}
		}
	}
}
