using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RoboticPartsColourSelectInit : MonoBehaviour
{

	public GameObject group;

	// Start is called before the first frame update
	void Start()
	{
		// Registers the starting group so the first selection hides it.
		RoboticPartsColourSelect.init (group);
		group.SetActive (true);
		Destroy (this);
	}
}
