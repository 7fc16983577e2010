/*
 * Snaps to a fixed local offset on enable, then flies forward at 250 units per second.
 */
using UnityEngine;

public class BulletMoveForward : MonoBehaviour {
	private void OnEnable () {
		transform.localPosition = new Vector3 (0, -0.5f, 0.07f);
	}
	private void Update () {
		transform.position = transform.position + transform.forward * 250 * Time.deltaTime;
	}
}
