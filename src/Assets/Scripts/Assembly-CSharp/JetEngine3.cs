/*
 * Applies a constant thrust every process call, with no state or targeting. The thrust is 5000
 * times the squared x scale, at the engine's position along its backward axis. activateExtra swaps
 * the temporary colliders for the real ones and turns the jet effect and sound on; deactivateExtra
 * turns them off.
 */
using UnityEngine;

public class JetEngine3 : IAttachedWeapon
{
	public AudioSourceWrapper jetSound;

	public GameObject collidersTemp1;

	public GameObject collidersTemp2;

	public GameObject collidersActual1;

	public GameObject collidersActual2;

	public Transform engine;

	public GameObject delRef1;

	public GameObject delRef2;

	public GameObject delRef3;

	public GameObject stream;

	public GameObject jetEffect;

	public ParticleSystem jetStream;

	private float scale2D;

	private void Start()
	{
		scale2D = ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x;
	}

	protected override void process()
	{
		// Applying the force at the engine's position also makes torque when the engine sits off
		// the center of mass, so the host can spin as well as move.
		parentRigidBody.AddForceAtPosition(-((Component)engine).transform.forward * 5000f * scale2D, engine.position);
	}

	private void turnOnJetStream()
	{
		jetEffect.SetActive(true);
		stream.SetActive(true);
		jetStream.Play();
		playJetSound();
	}

	private void turnOffJetStream()
	{
		jetEffect.SetActive(false);
		stream.SetActive(false);
		jetStream.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		stopJetSound();
	}

	private void playJetSound()
	{
		// Uses JetEngine's static counter, so at most three jet sounds start across all jet engine
		// types.
		if (!jetSound.isPlaying() && JetEngine.activeJetSounds < 3)
		{
			JetEngine.activeJetSounds++;
			jetSound.play();
		}
	}

	private void stopJetSound()
	{
		if (jetSound.isPlaying())
		{
			JetEngine.activeJetSounds--;
			jetSound.stop();
		}
	}

	protected override void activateExtra()
	{
		JetEngine.activeJetSounds = 0;
		collidersActual1.SetActive(true);
		collidersActual2.SetActive(true);
		Object.Destroy((Object)collidersTemp1);
		Object.Destroy((Object)collidersTemp2);
		Object.Destroy((Object)delRef1);
		Object.Destroy((Object)delRef2);
		Object.Destroy((Object)delRef3);
		turnOnJetStream();
	}

	protected override void deactivateExtra()
	{
		Object.Destroy((Object)this);
		turnOffJetStream();
	}

	public override float getPrice()
	{
		return 0f;
	}
}
