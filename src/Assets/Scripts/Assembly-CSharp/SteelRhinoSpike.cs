/*
 * Drives four animated spikes. The first spikeHit call shows them, and later calls strike with a
 * random spike at most every half second. A coroutine hides them after a delay that each strike
 * restarts. While a struck spike is 0.5 to 1 second past its strike, spikeHit also pulls that
 * spike's rigidbody toward the target. lastHit1 and lastHit2 keep the two latest strikes from
 * repeating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SteelRhinoSpike : MonoBehaviour {
	public AudioClip spikesOutClip;
	public AudioClip spikesHideClip;
	public Rhino rhino;
	public Animator spike1Animator;
	public Animator spike2Animator;
	public Animator spike3Animator;
	public Animator spike4Animator;
	public Animator spike1AnimatorOut;
	public Animator spike2AnimatorOut;
	public Animator spike3AnimatorOut;
	public Animator spike4AnimatorOut;
	public Rigidbody spike1RigidBody;
	public Rigidbody spike2RigidBody;
	public Rigidbody spike3RigidBody;
	public Rigidbody spike4RigidBody;
	public Transform spike1PullPosition;
	public Transform spike2PullPosition;
	public Transform spike3PullPosition;
	public Transform spike4PullPosition;

	private float nextTimeCanHit;
	private bool spikesOut;
	/// <summary>
	/// Hit times start at -10, so at level start no spike is inside its pull window.
	/// </summary>
	private float spike1HitTime = -10.0f;
	private float spike2HitTime = -10.0f;
	private float spike3HitTime = -10.0f;
	private float spike4HitTime = -10.0f;
	/// <summary>
	/// -1 and -2 match no spike index, so the first strikes may choose any of the four spikes.
	/// </summary>
	private int lastHit1 = -1;
	private int lastHit2 = -2;
	
	public void spikeHit(Vector3 target){
		if(!spikesOut){
			showSpikes();
		} else if(Time.timeSinceLevelLoad > nextTimeCanHit){
			nextTimeCanHit = Time.timeSinceLevelLoad + 0.5f;
			strike(target);
		}
		// Each call pulls only the first spike found in its window, with a force of 1000 along the
		// direction from the pull point to the target. For example, a spike struck at t=10 is
		// pulled on calls between 10.5 and 11.
		if(Time.timeSinceLevelLoad > spike1HitTime + 0.5f && Time.timeSinceLevelLoad < spike1HitTime + 1.0f){
			spike1RigidBody.AddForceAtPosition(Vector3.Normalize(target - spike1PullPosition.position) * 1000f, spike1PullPosition.position);
		} else if(Time.timeSinceLevelLoad > spike2HitTime + 0.5f && Time.timeSinceLevelLoad < spike2HitTime + 1.0f){
			spike2RigidBody.AddForceAtPosition(Vector3.Normalize(target - spike2PullPosition.position) * 1000f, spike2PullPosition.position);
		} else if(Time.timeSinceLevelLoad > spike3HitTime + 0.5f && Time.timeSinceLevelLoad < spike3HitTime + 1.0f){
			spike3RigidBody.AddForceAtPosition(Vector3.Normalize(target - spike3PullPosition.position) * 1000f, spike3PullPosition.position);
		} else if(Time.timeSinceLevelLoad > spike4HitTime + 0.5f && Time.timeSinceLevelLoad < spike4HitTime + 1.0f){
			spike4RigidBody.AddForceAtPosition(Vector3.Normalize(target - spike4PullPosition.position) * 1000f, spike4PullPosition.position);
		}
	}

	/// <summary>
	/// Removing the last two picks leaves two of the four spikes. For example, after picks 0 then 2
	/// the choices are 1 and 3, so no spike repeats within three strikes in a row.
	/// </summary>
	private void strike(Vector3 target){
		List<int> options = new List<int>();
		options.Add(0);
		options.Add(1);
		options.Add(2);
		options.Add(3);
		options.Remove(lastHit1);
		options.Remove(lastHit2);
		lastHit2 = lastHit1;
		lastHit1 = Util.getRandFromList(options);
		if(lastHit1 == 0){
			spike1HitTime = Time.timeSinceLevelLoad;
			spike1Animator.Play("SpikerHit");
		} else if(lastHit1 == 1){
			spike2HitTime = Time.timeSinceLevelLoad;
			spike2Animator.Play("SpikerHit");
		} else if(lastHit1 == 2){
			spike3HitTime = Time.timeSinceLevelLoad;
			spike3Animator.Play("SpikerHit");
		} else if(lastHit1 == 3){
			spike4HitTime = Time.timeSinceLevelLoad;
			spike4Animator.Play("SpikerHit");
		}
		// Stopping all coroutines cancels any pending hide, including the 4-second one from
		// showSpikes, so each strike restarts a 3-second countdown.
		StopAllCoroutines();
		StartCoroutine(hideSpikes(3f));
	}

	/// <summary>
	/// The first strike waits 0.8 seconds, and the spikes hide after 4 seconds unless a strike
	/// replaces that countdown.
	/// </summary>
	private void showSpikes(){
		AudioManager.addAudioJob(new AudioJob(spikesOutClip, transform.position, 0.7f, 0.7f));
		spike1Animator.CrossFade("SpikerShow", 0.3f);
		spike2Animator.CrossFade("SpikerShow", 0.3f);
		spike3Animator.CrossFade("SpikerShow", 0.3f);
		spike4Animator.CrossFade("SpikerShow", 0.3f);
		spike1AnimatorOut.CrossFade("SpikerContOut1", 0.5f);
		spike2AnimatorOut.CrossFade("SpikerContOut2", 0.5f);
		spike3AnimatorOut.CrossFade("SpikerContOut3", 0.5f);
		spike4AnimatorOut.CrossFade("SpikerContOut4", 0.5f);
		nextTimeCanHit = Time.timeSinceLevelLoad + 0.8f;
		spikesOut = true;
		StartCoroutine(hideSpikes(4f));
	}

	/// <summary>
	/// Clearing spikesOut makes the next spikeHit show the spikes again rather than strike.
	/// </summary>
	private void hideSpikes(){
		AudioManager.addAudioJob(new AudioJob(spikesHideClip, transform.position, 0.7f, 0.7f));
		spike1Animator.CrossFade("SpikerHide", 0.3f);
		spike2Animator.CrossFade("SpikerHide", 0.3f);
		spike3Animator.CrossFade("SpikerHide", 0.3f);
		spike4Animator.CrossFade("SpikerHide", 0.3f);
		spike1AnimatorOut.CrossFade("SpikerContIdle", 0.5f);
		spike2AnimatorOut.CrossFade("SpikerContIdle", 0.5f);
		spike3AnimatorOut.CrossFade("SpikerContIdle", 0.5f);
		spike4AnimatorOut.CrossFade("SpikerContIdle", 0.5f);
		spikesOut = false;
	}

	/// <summary>
	/// Waits, then calls the plain hideSpikes overload; it runs only if no strike stops it first.
	/// </summary>
	private IEnumerator hideSpikes(float waitTime){
		yield return new WaitForSeconds(waitTime);
		hideSpikes();
	}
}
