/*
 * Aims a machine gun attached to an animal and switches its nozzle animation between shooting and
 * idle. Each process call either turns the gun mount back toward its rest rotation, or, while the
 * enemy searcher has a closest enemy, turns the mount toward that enemy's damage point. state
 * selects idle or tracking, and aimState, used while tracking, selects idle or firing.
 * activateExtra sets up the searcher and both GunShotOnEnable components, and deactivateExtra
 * destroys the searcher.
 */
using UnityEngine;

public class LM2MachineGun2 : IAttachedWeapon
{
    /// <summary>
    /// 1 means no target, and the mount returns to rest. 2 means it is tracking the closest enemy.
    /// </summary>
    private int state = 1;
    /// <summary>
    /// Used while state is 2. 1 means the nozzles are idle and waiting for the aim error to drop
    /// under 15 degrees. 2 means the shoot animation is playing.
    /// </summary>
    private int aimState = 1;
    public Animator gunAnimator;
    public Animator noozlesAnimator;
    public Transform handle1Ref;
    public Transform handle1Init;
    public EnemySearcher enemySearcherScript;
    public GunShotOnEnable gunShotOnEnable;
    public GunShotOnEnable gunShotOnEnable2;
    [Header("上下俯仰角度限制")]
    public float limitAngle = 20.0f;
    /// <summary>
    /// Seconds spent in aimState 2 since the last 3-second restart. It is not reset when aim is
    /// lost.
    /// </summary>
    private float timeInterval;

    public GameObject delRef;

    protected override void process()
    {
        if (state == 1)
        {
            moveHandlesToInitPosition();

            if (enemySearcherScript.getClosestEnemy() != null)
            {
                aimState = 1;
                state = 2;
                return;
            }
        }
        else if (state == 2)
        {
            if (enemySearcherScript.getClosestEnemy() == null)
            {
                noozlesAnimator.CrossFade("NozzlesIdle", 0.5f);

                state = 1;
                return;
            }

            moveHandle(enemySearcherScript.getClosestDamagePointPosition());

            // The barrel points along -handle1Ref.up, so this angle is the aim error in degrees.
            float ang = Vector3.Angle(-handle1Ref.up, enemySearcherScript.getClosestDamagePointPosition() - handle1Ref.position);

            if (aimState == 1)
            {
                // Firing starts below 15 degrees but stops only above 20, so a target near the
                // edge does not toggle the animation every frame.
                if (ang < 15)
                {
                    noozlesAnimator.CrossFade("NozzlesShoot", 0.5f, 0, Util.rand(0.0f, 0.5f));
                    aimState = 2;

                    return;
                }
            }
            else if (aimState == 2)
            {
                if (ang > 20)
                {
                    noozlesAnimator.CrossFade("NozzlesIdle", 0.5f);

                    aimState = 1;
                }

                timeInterval += Time.deltaTime;

                // After 3 seconds of firing, aimState drops to 1 without changing the animation,
                // so the shoot clip restarts with a new random offset if the gun is still on
                // target.
                if (timeInterval > 3)
                {
                    timeInterval = 0;

                    aimState = 1;
                }
            }
        }
    }

    public override void deactivate(bool detach)
    {
        base.deactivate(detach);
    }

    protected override void deactivateExtra()
    {
        noozlesAnimator.CrossFade("NozzlesIdle", 1);

        Destroy(enemySearcherScript);
    }

    protected override void activateExtra()
    {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        gunShotOnEnable.setDamage(damageMultiplier);
        gunShotOnEnable.setAnimalScript(animalScript);

        gunShotOnEnable2.setDamage(damageMultiplier);
        gunShotOnEnable2.setAnimalScript(animalScript);

        DestoryDef();
    }
    public void DestoryDef()
    {
        if (delRef)
        {
            Destroy(delRef);
        }
    }

    public override float getPrice()
    {
        return 400.0f;
    }

    /// <summary>
    /// Turns the mount by up to 150 degrees per second on each axis. Positions are taken in
    /// handle1Ref's local space, where -y is forward.
    /// </summary>
    private void moveHandle(Vector3 tarPosition)
    {
        Vector3 localTarPosition = handle1Ref.InverseTransformPoint(tarPosition);

        // When the target is ahead (y < 0), atan(x/y) is the yaw still needed and caps the step.
        // Example: with deltaTime 0.02 the step is 3 degrees, but a target at (0.05, -1, 0) needs
        // about 2.86, so the step becomes 2.86.
        float maxSpeed = Mathf.Abs(Mathf.Atan(localTarPosition.x / localTarPosition.y) * Mathf.Rad2Deg);
        float moveAngle = Time.deltaTime * 150;

        if (moveAngle > maxSpeed && localTarPosition.y < 0)
        {
            moveAngle = maxSpeed;
        }

        float pitchMaxSpeed = Mathf.Abs(Mathf.Atan(localTarPosition.z / localTarPosition.y) * Mathf.Rad2Deg);
        float pitchMoveAngle = Time.deltaTime * 150;

        if (pitchMoveAngle > pitchMaxSpeed && localTarPosition.y < 0)
        {
            pitchMoveAngle = pitchMaxSpeed;
        }

        if (localTarPosition.x > 0)
        {
            handle1Ref.parent.Rotate(new Vector3(0, 0, 1), moveAngle);
        }
        else
        {
            handle1Ref.parent.Rotate(new Vector3(0, 0, -1), moveAngle);
        }

        if (localTarPosition.z > 0)
        {
            handle1Ref.parent.Rotate(new Vector3(-1, 0, 0), pitchMoveAngle);
        }
        else
        {
            handle1Ref.parent.Rotate(new Vector3(1, 0, 0), pitchMoveAngle);
        }

        // DeltaAngle maps the 0-360 euler value to -180..180, so 340 becomes -20 before it is
        // clamped.
        float pitch = Mathf.DeltaAngle(0, handle1Ref.parent.localEulerAngles.x);

        if (pitch > limitAngle)
        {
            handle1Ref.parent.localEulerAngles = new Vector3(limitAngle, handle1Ref.parent.localEulerAngles.y, handle1Ref.parent.localEulerAngles.z);
        }
        else if (pitch < -limitAngle)
        {
            handle1Ref.parent.localEulerAngles = new Vector3(-limitAngle, handle1Ref.parent.localEulerAngles.y, handle1Ref.parent.localEulerAngles.z);
        }
    }

    private void moveHandlesToInitPosition()
    {
        // Only a z between 0 and 0.1 stops the return, so 359.9 still rotates toward handle1Init
        // at 60 degrees per second.
        if (handle1Ref.parent.localEulerAngles.z > 0.1f)
        {
            handle1Ref.parent.rotation = Quaternion.RotateTowards(handle1Ref.parent.rotation, handle1Init.rotation, Time.deltaTime * 60);
        }
    }
}
