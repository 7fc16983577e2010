/*
 * Aims a nozzle at the nearest enemy and fires timed flame bursts. Each frame an enemy exists, the
 * nozzle turns toward the target point, and a burst starts only when the cooldown, a 9-unit range
 * scaled by size, and a 30° cone all pass. Activation wires the searcher and flames to the owner
 * and scales flame damage by damageMultiplier and force by area.
 */
using UnityEngine;

public class FlameThrower : IAttachedWeapon
{
    public EnemySearcher enemySearcherScript;
    public Transform nozzle;
    public Transform nozzleInitDir, nozzleTargetDir;
    public HellhoundFlame flames;
    private float scale1D, scale2D, scale3D, nextTimeToBlow, distance;
    // Use this for initialization
    void Start()
    {
        scale1D = transform.lossyScale.x;
        scale2D = transform.lossyScale.x * transform.lossyScale.x;
        scale3D = transform.lossyScale.x *transform.lossyScale.x * transform.lossyScale.x;
    }

    protected override void process()
    {
        if (enemySearcherScript.getClosestEnemy() != null)
        {
            rotateTowardsEnemy();
            // For example, at scale 1.5 the range check means under 13.5 units. The angle is
            // measured between the nozzle's forward and the direction to the target.
            if ((Time.timeSinceLevelLoad > nextTimeToBlow) && (Vector3.Distance(nozzle.position, getTargetPoint()) < 9 * scale1D) && (Vector3.Angle(nozzle.forward, getTargetPoint() - nozzle.position) < 30))
            {
                nextTimeToBlow = Time.timeSinceLevelLoad + Util.rand(4f, 5f);
                flames.blowFlames();
            }
        }
    }

    void rotateTowardsEnemy()
    {
        // nozzleTargetDir is aimed at the target but clamped to 1.5 radians (about 86°) from
        // nozzleInitDir's forward. The nozzle then eases toward it at 3 radians per second, about
        // 0.05 per frame at 60 fps.
        var tempDir = Vector3.RotateTowards(nozzleInitDir.forward, getTargetPoint() - nozzleInitDir.position, 1.5f, 0);
        nozzleTargetDir.rotation = Quaternion.LookRotation(tempDir);
        tempDir = Vector3.RotateTowards(nozzle.forward, nozzleTargetDir.forward, 3 * Time.deltaTime, 0);
        nozzle.rotation = Quaternion.LookRotation(tempDir);
    }

    Vector3 getTargetPoint()
    {
        // Enemies lighter than 60 are aimed at their mid point; heavier ones are aimed at their
        // closest damage point.
        if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60)
        {
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }
        else
        {
            return enemySearcherScript.getClosestDamagePointPosition();
        }
    }

    protected override void deactivateExtra()
    {
        Destroy(enemySearcherScript);
        Destroy(this);
    }

    protected override void activateExtra()
    {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);

        flames.ownerAnimal = animalScript;
        flames.damage = flames.damage * damageMultiplier;
        // maxForce scales with area, the square of the x scale.
        flames.maxForce = flames.maxForce * scale2D;
        flames.setBlowTime(1.6f);
        nextTimeToBlow = Time.timeSinceLevelLoad + Util.rand(0f, 1f);
    }

    public override float getPrice()
    {
        return 80;
    }
}
