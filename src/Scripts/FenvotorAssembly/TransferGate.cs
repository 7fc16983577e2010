/*
 * Keeps a static registry of gates and, when a player enters one, moves the player to a random
 * other gate with the same team and unit index. Placement is limited per unit index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TransferGate : MonoBehaviour
{
	public Animator lightAnimator;

	public AudioClip transferSound;

	public Transform spawnPosition;

	public Transform spawnedItems;

	public PrefabsManager prefabsManager;

	public SandboxMainScript mainScript;

	public int team;

	public int unitPrefabIndex;

	private bool active;

	public static int MAX_SAME_TYPE_GATE = 2;

	public static List<TransferGate> gates = new List<TransferGate>();

	private void Start()
	{
		gates.Add(this);
	}

	private void Update()
	{
	}

	public void Transfer(GenericFPS generic)
	{
		// Candidates share this gate's team and unit index and exclude this gate; with no match,
		// nothing happens and no sound plays.
		List<TransferGate> list = gates.Where((TransferGate i) => i.team == team && i.unitPrefabIndex == unitPrefabIndex && i != this).ToList();
		if (list != null && list.Count > 0)
		{
			TransferGate transferGate = list[UnityEngine.Random.Range(0, list.Count)];
			// The coroutine runs on this source gate's component while moving the player to the
			// destination's spawn point.
			StartCoroutine(transferGate.TransferTo(generic));
			AudioManager.addAudioJob(new AudioJob(transferSound, base.transform.position, 0.5f, 0.5f));
		}
	}

	public IEnumerator TransferTo(GenericFPS generic)
	{
		Transform FPSCapsule = generic.transform.Find("FPSCapsule");
		Rigidbody rigidbody = FPSCapsule != null ? FPSCapsule.GetComponent<Rigidbody>() : null;
		// Physics is paused for one frame while the capsule is moved, then kept paused 0.2 seconds
		// before gravity resumes; if the capsule or its rigidbody is missing, nothing happens.
		if (FPSCapsule != null && rigidbody != null)
		{
			generic.setIsTransfer(transfer: true);
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			yield return new WaitForEndOfFrame();
			FPSCapsule.transform.position = spawnPosition.position;
			generic.FPSDock.transform.rotation = spawnPosition.rotation;
			yield return new WaitForSeconds(0.2f);
			generic.setIsTransfer(transfer: false);
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
		}
	}

	public void OnHumanEnter(GenericFPS generic)
	{
		Transfer(generic);
	}

	public void OnHumanExit(GenericHuman human)
	{
	}

	public void OnHumanSafeAreaEnter(GenericHuman human)
	{
	}

	public void OnHumanSafeAreaExit(GenericHuman human)
	{
	}

	public void OnDestroy()
	{
		gates.Remove(this);
	}

	/// <summary>
	/// Counts gates of every team with this unit index: with MAX_SAME_TYPE_GATE at 2, two existing
	/// gates give false.
	/// </summary>
	public static bool CanSetTransferGate(int unitIndex)
	{
		int gateCount = 0;
		foreach (TransferGate gate in gates)
		{
			if (gate.unitPrefabIndex == unitIndex)
			{
				gateCount++;
			}
		}
		return gateCount < MAX_SAME_TYPE_GATE;
	}
}
