/*
 * Drives a two-joint harpoon arm and fires its HarpoonHook. In state 1 the arm references are set
 * to a fixed rest pose and the arms turn toward it at 60 deg/s until the EnemySearcher reports an
 * enemy. In state 2 both references look at the closest damage point and the arms turn at 120
 * deg/s. The hook is shot only when it is idle, the second arm points within 10 degrees of the
 * target, and the target is between 5 and 30 units away. activateExtra gives the hook and the
 * searcher the owner's data, and deactivateExtra marks the hook dead so it winds itself down.
 */
using UnityEngine;

public class Harpoon : IAttachedWeapon
{

    public EnemySearcher enemySearcherScript;
    public Transform arm1;
    public Transform arm2;
    public Transform arm1Ref;
    public Transform arm2Ref;
    public HarpoonHook harpoonHook;

    private int state = 1;

    void Start() {
        
    }

    protected override void process() {
        if (state == 1) {
            arm1Ref.localEulerAngles = new Vector3(-30, 0, 0);
            arm2Ref.localEulerAngles = new Vector3(60, 0, 0);
            rotateArms(60);
            if (enemySearcherScript.getClosestEnemy() != null) {
                state = 2;
            }
        } else if (state == 2) {
            if (enemySearcherScript.getClosestEnemy() == null) {
                state = 1;
            } else {
                arm1Ref.LookAt(enemySearcherScript.getClosestDamagePointPosition());
                arm2Ref.LookAt(enemySearcherScript.getClosestDamagePointPosition());
                rotateArms(120);
                // Hook state 1 is its idle state; a hook in flight, attached or cooling down is
                // not fired again.
                if (harpoonHook.getState() == 1) {
                    float angle = Vector3.Angle(arm2.forward, enemySearcherScript.getClosestDamagePointPosition() - arm2.position);
                    float dist = Vector3.Distance(arm2.position, enemySearcherScript.getClosestDamagePointPosition());
                    if (angle < 10 && dist > 5 && dist < 30) {
                        harpoonHook.shootHook(enemySearcherScript.getClosestDamagePoint().transform);
                    }
                }
            }
        }
    }

    public override float getDamageMultiplier() {
        return 1;
    }

    protected override void activateExtra() {
        harpoonHook.setAnimalScript(animalScript);
        harpoonHook.setParentRigidBody(parentRigidBody);
        // Passes the cube of the x scale. The hook's pull of 1500 is multiplied by it, so an arm
        // scaled 2 pulls with 1500 * 8 = 12000.
        harpoonHook.setScale(transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x);
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);
    }

    protected override void deactivateExtra() {
        harpoonHook.setDead();
        // This removes only the EnemySearcher component, not its GameObject.
        Destroy(enemySearcherScript);
    }

    public override float getPrice() {
        return 10f;
    }

    /// <summary>
    /// Steps each arm toward its reference by speed * deltaTime degrees. It then restores the
    /// previous rotation if arm1 ended more than 60 degrees from its parent's forward, or arm2 more
    /// than 75 degrees from arm1. The step is undone only when it increased that angle, so an arm
    /// already past a limit can still turn back.
    /// </summary>
    private void rotateArms(float speed) {
        Quaternion arm1Rot = arm1.rotation, arm2Rot = arm2.rotation;
        float prevAngle1 = Vector3.Angle(arm1.forward, arm1.parent.forward);
        float prevAngle2 = Vector3.Angle(arm2.forward, arm1.forward);
        arm1.rotation = Quaternion.RotateTowards(arm1.rotation, arm1Ref.rotation, Time.deltaTime * speed);
        arm2.rotation = Quaternion.RotateTowards(arm2.rotation, arm2Ref.rotation, Time.deltaTime * speed);
        float angle1 = Vector3.Angle(arm1.forward, arm1.parent.forward);
        float angle2 = Vector3.Angle(arm2.forward, arm1.forward);
        if (angle1 > prevAngle1 && angle1 > 60) {
            arm1.rotation = arm1Rot;
        }
        if (angle2 > prevAngle2 && angle2 > 75) {
            arm2.rotation = arm2Rot;
        }
    }

}
