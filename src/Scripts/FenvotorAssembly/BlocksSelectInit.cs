/*
 * Records its group as the current one, shows it, then removes itself.
 */
using UnityEngine;

public class BlocksSelectInit : MonoBehaviour
{
	public GameObject group;

	private void Start()
	{
		BlocksSelect.init(group);
		group.SetActive(true);
		Destroy(this);
	}
}
