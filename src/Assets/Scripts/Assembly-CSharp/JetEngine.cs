/*
 * Drives an attached jet that lifts the host animal and flies it toward its motion target. Start
 * caches scale factors, reparents fakeGround under the animal's height reference, and derives
 * altitude, force and speed limits. Each process call first swings the engine and rotator toward a
 * point below the engine. It then measures ground distance with a downward raycast from fakeGround
 * and switches between a resting state 1 and a flying state 2. In state 2 it applies lift toward a
 * cruising altitude, plus forward and side forces in the yaw-only frame of directioner.
 */
using UnityEngine;

public class JetEngine : IAttachedWeapon
{
	public AudioSourceWrapper jetSound;

	/// <summary>
	/// Shared with JetEngine2 and JetEngine3. playJetSound starts a sound only while this is below
	/// 3, and stopJetSound decrements it only when that engine's own sound is playing.
	/// </summary>
	public static int activeJetSounds;

	public GameObject collidersTemp1;

	public GameObject collidersTemp2;

	public GameObject collidersActual1;

	public GameObject collidersActual2;

	public GameObject jetEffect;

	public Transform rotator;

	public Transform rotatorTar;

	public Transform rotatorDirTar;

	public Transform engine;

	public Transform engineTar;

	public Transform engineDirTar;

	public GameObject delRef1;

	public GameObject delRef2;

	public GameObject delRef3;

	public Transform fakeGround;

	public Transform directioner;

	public GameObject stream;

	public ParticleSystem jetStream;

	/// <summary>
	/// 1 means the jet is off and the animal rests; 2 means the jet is on and flying.
	/// </summary>
	private int state = 1;

	private float scale1D;

	private float scale2D;

	private float scale3D;

	private float maxCruisingAltitude;

	private float descentDistance;

	private float maximumForce;

	private float minLiftForBalance;

	private float restingHeight;

	private float flightSpeed;

	private Vector3 groundPos;

	private RaycastHit hit;

	private void Start()
	{
		// Only the x component of lossyScale is read. scale2D multiplies the forces below, so at
		// scale 2 maximumForce is 20000 * 4 = 80000.
		scale1D = ((Component)this).transform.lossyScale.x;
		scale2D = ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x;
		scale3D = ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x * ((Component)this).transform.lossyScale.x;
		// Moving and reparenting fakeGround makes the ground raycast start from the height
		// reference and follow the animal. onDestroyImp destroys fakeGround separately, because it
		// no longer sits under this object.
		fakeGround.position = animalScript.getHeightReferencePos();
		((Component)fakeGround).transform.parent = animalScript.getHeightReference();
		// Altitude and descent distance grow with the square root of scale; at scale 4 the
		// cruising altitude is 16 to 22.
		maxCruisingAltitude = Util.rand(8f, 11f) * Mathf.Sqrt(scale1D);
		descentDistance = Util.rand(16f, 18f) * Mathf.Sqrt(scale1D);
		maximumForce = 20000f * scale2D;
		// A lift of mass times 9.8 exactly cancels gravity, and applyLiftForce builds on this
		// value.
		minLiftForBalance = animalScript.getAnimalMass() * 9.8f;
		// The ground distance at start becomes the reference for the takeoff threshold (resting
		// height + 1) and the landing threshold (resting height + 0.5).
		restingHeight = getDistanceToGround();
		flightSpeed = Util.rand(7f, 8f);
	}

	/// <summary>
	/// orientateEngine runs in both states, so the engine keeps turning even while the jet is off.
	/// </summary>
	protected override void process()
	{
		orientateEngine();
		// This call also refreshes groundPos, which getCruisingAltitude reads, so it has to come
		// first.
		float distanceToGround = getDistanceToGround();
		float distance2D = Util.getDistance2D(animalScript.getHeightReferencePos(), motionTargetPos());
		float cruisingAltitude = getCruisingAltitude(distance2D);
		if (state == 1)
		{
			// Takeoff needs two things. The animal must be off the ground or need to climb. The
			// body must also tilt more than 30 degrees from vertical while the engine's forward
			// points within 40 degrees of straight down.
			if ((distanceToGround > restingHeight + 1f || cruisingAltitude > animalScript.getHeightReferencePos().y + 0.2f) && Vector3.Angle(Vector3.up, ((Component)this).transform.up) > 30f && Vector3.Angle(Vector3.up, ((Component)engine).transform.forward) > 140f)
			{
				turnOnJetStream();
				state = 2;
			}
		}
		else if (state == 2)
		{
			applyLiftForce(cruisingAltitude);
			((Component)directioner).transform.LookAt(motionTargetPos());
			((Component)directioner).transform.eulerAngles = new Vector3(0f, ((Component)directioner).transform.eulerAngles.y, 0f);
			// In this frame, z is speed toward the target and x is sideways drift.
			Vector3 localVelocity = ((Component)directioner).transform.InverseTransformDirection(parentRigidBody.velocity);
			// Thrust is added only below flightSpeed, which holds forward speed near that value.
			if (localVelocity.z < flightSpeed)
			{
				parentRigidBody.AddForce(((Component)directioner).transform.forward * 1200f * scale2D);
			}
			// A fixed push of 400 * scale2D opposes the sideways drift whatever its size.
			if (localVelocity.x > 0f)
			{
				parentRigidBody.AddForce(((Component)directioner).transform.right * -400f * scale2D);
			}
			else
			{
				parentRigidBody.AddForce(((Component)directioner).transform.right * 400f * scale2D);
			}
			// The landing thresholds (0.5, 25 and 135 degrees) sit inside the takeoff ones (1, 30
			// and 140 degrees). The gap keeps the state from flipping every call near a boundary.
			if ((distanceToGround < restingHeight + 0.5f && cruisingAltitude < animalScript.getHeightReferencePos().y) || Vector3.Angle(Vector3.up, ((Component)this).transform.up) < 25f || Vector3.Angle(Vector3.up, ((Component)engine).transform.forward) < 135f)
			{
				turnOffJetStream();
				state = 1;
			}
		}
		((Component)fakeGround).transform.eulerAngles = default(Vector3);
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
		// StopEmitting lets existing particles finish, and true also stops the child systems.
		jetStream.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		stopJetSound();
	}

	/// <summary>
	/// The aim point is 2 below the engine. Each target has its local y zeroed so it lies in its
	/// parent's plane. Each DirTar looks at its target, and rotateTowards then yaws the engine or
	/// rotator toward it.
	/// </summary>
	private void orientateEngine()
	{
		Vector3 position = engine.position + new Vector3(0f, -2f, 0f);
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
	/// Steps the source's local yaw by 180 degrees per second. If that step widened the angle, it
	/// steps back twice as far, which turns the other way. Angles within one step are left alone;
	/// at 0.02 s per call, that is anything under 3.6 degrees.
	/// </summary>
	private void rotateTowards(Transform source, Transform target)
	{
		float angle = Vector3.Angle(((Component)source).transform.forward, ((Component)target).transform.forward);
		if (angle > 180f * Time.deltaTime)
		{
			((Component)source).transform.localEulerAngles = ((Component)source).transform.localEulerAngles + new Vector3(0f, 180f * Time.deltaTime, 0f);
			if (Vector3.Angle(((Component)source).transform.forward, ((Component)target).transform.forward) > angle)
			{
				((Component)source).transform.localEulerAngles = ((Component)source).transform.localEulerAngles + new Vector3(0f, -360f * Time.deltaTime, 0f);
			}
		}
	}

	/// <summary>
	/// Returns a height above whichever is higher, the ground or the target. The full
	/// maxCruisingAltitude applies beyond descentDistance, zero applies within 4, and the value is
	/// linear in between. Example: max 10, descent 17 and distance 10.5 give 10 * 6.5 / 13 = 5,
	/// plus that base.
	/// </summary>
	private float getCruisingAltitude(float distanceToTarget2D)
	{
		float cruisingAltitude;
		if (distanceToTarget2D > descentDistance)
		{
			cruisingAltitude = maxCruisingAltitude;
		}
		else if (distanceToTarget2D < 4f)
		{
			cruisingAltitude = 0f;
		}
		else
		{
			cruisingAltitude = maxCruisingAltitude * (distanceToTarget2D - 4f) / (descentDistance - 4f);
		}
		// If the last raycast missed, groundPos lies 1000 below this object, so the target's
		// height is used.
		if (groundPos.y > motionTargetPos().y)
		{
			cruisingAltitude += groundPos.y;
		}
		else
		{
			cruisingAltitude += motionTargetPos().y;
		}
		return cruisingAltitude;
	}

	private void applyLiftForce(float cruisingAltitude)
	{
		// Proportional control of vertical speed. The wanted speed is the height error clamped to
		// ±3, times sqrt(scale1D). Each unit of speed shortfall adds one more weight of lift.
		// Example: weight 980, wanted speed 3 and current speed 1 give 980 + 2 * 980 = 2940, which
		// is then clamped to 0 to maximumForce.
		float wantedLiftSpeed = differenceClamp2(cruisingAltitude, animalScript.getHeightReferencePos().y, 3f) * Mathf.Sqrt(scale1D);
		float liftForce = minLiftForBalance + (wantedLiftSpeed - parentRigidBody.velocity.y) * minLiftForBalance;
		if (liftForce > maximumForce)
		{
			liftForce = maximumForce;
		}
		if (liftForce < 0f)
		{
			liftForce = 0f;
		}
		parentRigidBody.AddForce(new Vector3(0f, liftForce, 0f));
	}

	/// <summary>
	/// Returns num1 - num2 clamped to the range -clamp to clamp.
	/// </summary>
	private float differenceClamp2(float num1, float num2, float clamp)
	{
		float difference = num1 - num2;
		if (difference > clamp)
		{
			difference = clamp;
		}
		else if (difference < 0f - clamp)
		{
			difference = 0f - clamp;
		}
		return difference;
	}

	private Vector3 motionTargetPos()
	{
		return animalScript.motionTarget.position;
	}

	private void playJetSound()
	{
		if (!jetSound.isPlaying() && activeJetSounds < 3)
		{
			activeJetSounds++;
			jetSound.play();
		}
	}

	private void stopJetSound()
	{
		if (jetSound.isPlaying())
		{
			activeJetSounds--;
			jetSound.stop();
		}
	}

	protected override void activateExtra()
	{
		activeJetSounds = 0;
		// The real colliders are enabled, and the temporary colliders and the delRef objects are
		// destroyed.
		collidersActual1.SetActive(true);
		collidersActual2.SetActive(true);
		Object.Destroy((Object)delRef1);
		Object.Destroy((Object)delRef2);
		Object.Destroy((Object)delRef3);
		Object.Destroy((Object)collidersTemp1);
		Object.Destroy((Object)collidersTemp2);
	}

	protected override void deactivateExtra()
	{
		// Object.Destroy takes effect at the end of the frame, so turnOffJetStream still runs.
		Object.Destroy((Object)this);
		turnOffJetStream();
	}

	public override float getPrice()
	{
		return 0f;
	}

	/// <summary>
	/// Casts down as far as 1000 on groundLayer, starting 0.1 below fakeGround. On a miss it
	/// returns 1000 and leaves groundPos 1000 below this object.
	/// </summary>
	private float getDistanceToGround()
	{
		float result = 1000f;
		groundPos = ((Component)this).transform.position + new Vector3(0f, -1000f, 0f);
		if (Physics.Raycast(((Component)fakeGround).transform.position + new Vector3(0f, -0.1f, 0f), -Vector3.up, out hit, 1000f, (int)animalScript.groundLayer))
		{
			result = hit.distance;
			groundPos = hit.point;
		}
		return result;
	}

	protected override void onDestroyImp()
	{
		// Unregisters from the rigid-body control script and destroys fakeGround, which Start
		// reparented away from this object.
		animalScript.rigidBodyControlScript.removeWeapon(this);
		Object.Destroy((Object)((Component)fakeGround).gameObject);
	}
}
