/*
 * Drives a jet that pushes the host animal toward its closest enemy. State 1 waits for
 * animEnemySearcher to report an enemy. State 2 aims the engine and rotator away from the enemy's
 * closest damage point and runs a second machine, attackState. attackState fires the jet once the
 * engine forward comes within 140 degrees of the body's up, and cuts it beyond 145. While firing,
 * it thrusts along the engine's backward axis and damps sideways drift relative to the enemy
 * direction. Sound goes through JetEngine's shared activeJetSounds cap.
 */
using UnityEngine;

public class JetEngine2 : IAttachedWeapon
{
	public AudioSourceWrapper jetSound;

	public GameObject collidersTemp1;

	public GameObject collidersTemp2;

	public GameObject collidersActual1;

	public GameObject collidersActual2;

	public Transform rotator;

	public Transform rotatorTar;

	public Transform rotatorDirTar;

	public Transform engine;

	public Transform engineTar;

	public Transform engineDirTar;

	public GameObject delRef1;

	public GameObject delRef2;

	public GameObject delRef3;

	public Transform directioner;

	public GameObject stream;

	public GameObject jetEffect;

	public ParticleSystem jetStream;

	private int state = 1;

	/// <summary>
	/// Used inside state 2: 1 means the jet is off and waiting for alignment, 2 means it is on and
	/// thrusting.
	/// </summary>
	private int attackState = 1;

	private float scale1D;

	private float scale2D;

	private float scale3D;

	private void Start()
	{
		scale1D = ((Component)this).transform.lossyScale.x;
		scale2D = ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x;
		scale3D = ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x;
	}

	protected override void process()
	{
		if (state == 1)
		{
			// Finding an enemy only changes state; the jet stays off until attackState sees the
			// engine aligned.
			if ((Object)animEnemySearcher.getClosestEnemy() != (Object)null)
			{
				attackState = 1;
				state = 2;
			}
			return;
		}
		if (state == 2)
		{
			// Losing the enemy turns the jet off whichever attackState was active.
			if ((Object)animEnemySearcher.getClosestEnemy() == (Object)null)
			{
				turnOffJetStream();
				state = 1;
				return;
			}
			// This runs only while an enemy exists, because orientateEngine reads the closest
			// damage point.
			orientateEngine();
			if (attackState == 1)
			{
				// The 5 degree gap between 140 to fire and 145 to cut keeps the jet from
				// flickering.
				if (Vector3.Angle(((Component)this).transform.up, ((Component)engine).transform.forward) < 140f)
				{
					turnOnJetStream();
					attackState = 2;
				}
				return;
			}
			if (attackState == 2)
			{
				((Component)directioner).transform.LookAt(animEnemySearcher.getClosestDamagePointPosition());
				((Component)directioner).transform.eulerAngles = new Vector3(0f, ((Component)directioner).transform.eulerAngles.y, 0f);
				// In this frame, x is drift across the line to the enemy, and it is pushed back
				// with a fixed 400 * scale2D.
				Vector3 localVelocity = ((Component)directioner).transform.InverseTransformDirection(parentRigidBody.velocity);
				if (localVelocity.x > 0f)
				{
					parentRigidBody.AddForce(((Component)directioner).transform.right * -400f * scale2D);
				}
				else
				{
					parentRigidBody.AddForce(((Component)directioner).transform.right * 400f * scale2D);
				}
				// orientateEngine turns the engine's forward away from the enemy, so thrust along
				// -forward pushes toward it; at scale 1 that thrust is 5000.
				parentRigidBody.AddForce(-((Component)engine).transform.forward * 5000f * scale2D);
				if (Vector3.Angle(((Component)this).transform.up, ((Component)engine).transform.forward) > 145f)
				{
					turnOffJetStream();
					attackState = 1;
				}
			}
		}
	}

	private void orientateEngine()
	{
		// The aim point is one unit from the engine, on the side away from the damage point. If
		// the two positions coincide, Vector3.Normalize gives zero and the aim point is the engine
		// itself.
		Vector3 position = ((Component)engine).transform.position + Vector3.Normalize(((Component)engine).transform.position - animEnemySearcher.getClosestDamagePointPosition());
		((Component)engineTar).transform.position = position;
		((Component)engineTar).transform.localPosition = new Vector3(((Component)engineTar).transform.localPosition.x, 0f, ((Component)engineTar).transform.localPosition.z);
		((Component)engineDirTar).transform.LookAt(((Component)engineTar).transform);
		rotateTowards(engine, engineDirTar);
		((Component)rotatorTar).transform.position = position;
		((Component)rotatorTar).transform.localPosition = new Vector3(((Component)rotatorTar).transform.localPosition.x, 0f, ((Component)rotatorTar).transform.localPosition.z);
		((Component)rotatorDirTar).transform.LookAt(((Component)rotatorTar).transform);
		rotateTowards(rotator, rotatorDirTar);
	}

	/// <summary>
	/// Same yaw stepping as JetEngine but twice as fast: 360 degrees per second, with a reverse
	/// step of 720 when the first step widened the angle.
	/// </summary>
	private void rotateTowards(Transform source, Transform target)
	{
		float angle = Vector3.Angle(((Component)source).transform.forward, ((Component)target).transform.forward);
		if (angle > 360f * Time.deltaTime)
		{
			((Component)source).transform.localEulerAngles = ((Component)source).transform.localEulerAngles + new Vector3(0f, 360f * Time.deltaTime, 0f);
			if (Vector3.Angle(((Component)source).transform.forward, ((Component)target).transform.forward) > angle)
			{
				((Component)source).transform.localEulerAngles = ((Component)source).transform.localEulerAngles + new Vector3(0f, -720f * Time.deltaTime, 0f);
			}
		}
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
		// The real colliders are enabled, and the temporary colliders and the delRef objects are
		// destroyed.
		collidersActual1.SetActive(true);
		collidersActual2.SetActive(true);
		Object.Destroy((Object)collidersTemp1);
		Object.Destroy((Object)collidersTemp2);
		Object.Destroy((Object)delRef1);
		Object.Destroy((Object)delRef2);
		Object.Destroy((Object)delRef3);
	}

	protected override void deactivateExtra()
	{
		// Object.Destroy is deferred to the end of the frame, so turnOffJetStream still runs.
		Object.Destroy((Object)this);
		turnOffJetStream();
	}

	public override float getPrice()
	{
		return 0f;
	}
}
