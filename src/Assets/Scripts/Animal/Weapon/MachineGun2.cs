/*
 * Aims a two-joint gun and switches its nozzle animation between idle and shooting. State 1 eases
 * both handles back to their init rotations and, once an enemy appears, crossfades the gun to
 * Active. State 2 turns handle2's parent about local x and handle3's parent about local z toward
 * the closest damage point at up to 150 deg/s. It plays NozzlesShoot when the barrel axis is close
 * enough. activateExtra hands the damage multiplier and owner to gunShotOnEnable, and losing the
 * enemy returns everything to idle.
 */
using UnityEngine;

public class MachineGun2 : IAttachedWeapon
{

    public Animator gunAnimator;
    public Animator noozlesAnimator;
    public Transform handle2Ref;
    public Transform handle2Init;
    public Transform handle3Ref;
    public Transform handle3Init;
    public EnemySearcher enemySearcherScript;
    public GunShotOnEnable gunShotOnEnable;

    private int state = 1;
    private int aimState = 1;

    protected override void process() {
        if (state == 1) {
            moveHandlesToInitPosition();
            if (enemySearcherScript.getClosestEnemy() != null) {
                gunAnimator.CrossFade("Active", 1f);
                aimState = 1;
                state = 2;
            }
        } else if (state == 2) {
            if (enemySearcherScript.getClosestEnemy() == null) {
                gunAnimator.CrossFade("Idle", 1f);
                noozlesAnimator.CrossFade("NozzlesIdle", 0.5f);
                state = 1;
            } else {
                moveHandle2(enemySearcherScript.getClosestDamagePointPosition());
                moveHandle3(enemySearcherScript.getClosestDamagePointPosition());
                // The barrel axis is -handle3Ref.up, and the angle is measured from it to the
                // target.
                float angle = Vector3.Angle(-handle3Ref.up, enemySearcherScript.getClosestDamagePointPosition() - handle3Ref.position);
                // Shooting starts under 15 degrees and stops only above 20, so small wobbles near
                // the threshold do not toggle the nozzles.
                if (aimState == 1) {
                    if (angle < 15) {
                        // The shoot animation starts at a random normalized time between 0 and
                        // 0.5.
                        noozlesAnimator.CrossFade("NozzlesShoot", 0.5f, 0, Util.rand(0f, 0.5f));
                        aimState = 2;
                    }
                } else if (aimState == 2) {
                    if (angle > 20) {
                        noozlesAnimator.CrossFade("NozzlesIdle", 0.5f);
                        aimState = 1;
                    }
                }
            }
        }
    }

    protected override void deactivateExtra() {
        gunAnimator.CrossFade("Idle", 1f);
        noozlesAnimator.CrossFade("NozzlesIdle", 1f);
        Destroy(enemySearcherScript);
    }

    protected override void activateExtra() {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);
        gunShotOnEnable.setDamage(damageMultiplier);
        gunShotOnEnable.setAnimalScript(animalScript);
    }

    public override float getPrice() {
        return 200f;
    }

    /// <summary>
    /// The target is taken into handle2Ref's space, and the side to turn is chosen by the sign of
    /// z. The step is clamped to the remaining angle atan(z/y) only when y is negative. For a local
    /// target of (0, -1, 1) that angle is 45 degrees, so a 3-degree step at 0.02 s is not clamped.
    /// After turning, any result whose local x Euler angle (reported in 0 to 360) falls below 270
    /// is reverted to the previous rotation.
    /// </summary>
    private void moveHandle2(Vector3 tarPosition) {
        Vector3 posInLocalSpace = handle2Ref.InverseTransformPoint(tarPosition);
        float limitRotation = Mathf.Abs(Mathf.Atan(posInLocalSpace.z / posInLocalSpace.y) * Mathf.Rad2Deg);
        float rotationSpeed = Time.deltaTime * 150f;
        if (rotationSpeed > limitRotation && posInLocalSpace.y < 0) {
            rotationSpeed = limitRotation;
        }
        Vector3 prevRot = handle2Ref.parent.localEulerAngles;
        if (posInLocalSpace.z < 0) {
            handle2Ref.parent.Rotate(new Vector3(1, 0, 0), rotationSpeed);
        } else {
            handle2Ref.parent.Rotate(new Vector3(-1, 0, 0), rotationSpeed);
        }
        if (handle2Ref.parent.localEulerAngles.x < 270) {
            handle2Ref.parent.localEulerAngles = prevRot;
        }
    }

    /// <summary>
    /// Same steering as moveHandle2 about local z, using the x component for the side and the
    /// clamp, but with no angle range check.
    /// </summary>
    private void moveHandle3(Vector3 tarPosition) {
        Vector3 posInLocalSpace = handle3Ref.InverseTransformPoint(tarPosition);
        float limitRotation = Mathf.Abs(Mathf.Atan(posInLocalSpace.x / posInLocalSpace.y) * Mathf.Rad2Deg);
        float rotationSpeed = Time.deltaTime * 150f;
        if (rotationSpeed > limitRotation && posInLocalSpace.y < 0) {
            rotationSpeed = limitRotation;
        }
        if (posInLocalSpace.x > 0) {
            handle3Ref.parent.Rotate(new Vector3(0, 0, 1), rotationSpeed);
        } else {
            handle3Ref.parent.Rotate(new Vector3(0, 0, -1), rotationSpeed);
        }
    }

    /// <summary>
    /// Each handle turns back at 60 deg/s while its Euler angle exceeds 0.1. Because Unity reports
    /// angles from 0 to 360, a small negative tilt reads as a value near 360 and is also returned.
    /// </summary>
    private void moveHandlesToInitPosition() {
        if (handle2Ref.parent.localEulerAngles.x > 0.1f) {
            handle2Ref.parent.rotation = Quaternion.RotateTowards(handle2Ref.parent.rotation, handle2Init.rotation, Time.deltaTime * 60f);
        }
        if (handle3Ref.parent.localEulerAngles.z > 0.1f) {
            handle3Ref.parent.rotation = Quaternion.RotateTowards(handle3Ref.parent.rotation, handle3Init.rotation, Time.deltaTime * 60f);
        }
    }

}
