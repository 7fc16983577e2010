using UnityEngine;

public class PlasmaBeam : IAttachedWeapon {
    /* PARTS & PROPERTIES */
    public EnemySearcher enemySearcherScript;        
    public LayerMask hitLayer;
    public AudioClip beamStartSound;
    public AudioSourceWrapper beamSound;
    public Transform beamInitDir, beamTargetDir;
    public ParticleSystem beamSmoke;
    public Transform beamStart, beamEnd;
    public Transform beam;
    public GameObject beamMesh;  
    public PlasmaBeamEffect plasmaBeamEffectScript;

    /* PRIVATE VARIABLES */
    private int state = 1;  // State currently in: 1(search for enemies), 2(shooting at enemy) 
    private float nextTimeToShoot = 0;
    private float distance = 0;
    private float timeToShootFor = 0;
    private RaycastHit hit;
    private bool isShootingBeam = false;
    /// <summary>
    /// Static, so all beams share it: at most 3 beam sounds start while the count is at 3 or more.
    /// </summary>
    public static int activeBeamSounds = 0;

    // Update is called once per frame
    protected override void process() {
        // distance is only refreshed while an enemy exists, so with none it keeps its last value.
        if (enemySearcherScript.getClosestEnemy() != null) {
            distance = Vector3.Distance(beam.position, enemySearcherScript.getClosestDamagePointPosition());

            // Rotate towards detected enemy
            rotateTowardsEnemy();
        }
            
        // State 1, searching for enemies
        if (state == 1) {
            // If time has passed & enemy is within distance then change staet to 2 
            if (Time.timeSinceLevelLoad > nextTimeToShoot && distance < 45f && enemySearcherScript.getClosestEnemy() != null && Vector3.Angle(beam.forward, getTargetPoint() - beam.position) < 20f) {
                // Firing needs an elapsed cooldown, a target closer than 45, and the beam within
                // 20 degrees of it; the burst then lasts 1.5 to 2 s.
                timeToShootFor = Util.rand(1.5f, 2f);

                shootBeam();

                state = 2;
            }
        }

        // State 2, currently shooting at enemy
        else if (state == 2) {
            // Called every frame so the loop restarts once one of the 3 shared sound slots frees
            // up.
            playBeamSound();

            // Move beam end to hit point
            if (Physics.Raycast(beamStart.position, beamStart.forward, out hit, 100f, hitLayer)) {
                beamEnd.position = hit.point;
            } else {
                // With no hit, the end sits at the full 100-unit ray length.
                beamEnd.position = beamStart.position + beamStart.forward * 100f;
            }

            // Wait until fire 
            timeToShootFor -= Time.deltaTime;

            // Losing the target cuts the remaining time to 0.7 s. The 0.71 threshold means a timer
            // already at or below 0.7 is never raised again.
            if (enemySearcherScript.getClosestEnemy() == null && timeToShootFor > 0.71f) {
                timeToShootFor = 0.7f;
            }
                
            if (timeToShootFor < 0f) {
                // Stop the beam after time is up
                stopBeam();
                state = 1;
            }
        }
    }

    private void shootBeam() {
        // Start shooting beam attack
        if (!isShootingBeam) {
            // The flag keeps repeated calls from replaying the effects and the charge sound.
            isShootingBeam = true;
            beamMesh.SetActive(true);
            plasmaBeamEffectScript.enabled = true;
            beamSmoke.Play();

            // Play beam sound
            playBeamSound();

            // Play charge sound
            Util.playSound(beamStartSound, transform.position, 1f, 0.8f, "PlasmaBeamStartSound", 0.1f);
        }
    }

    /// <summary>
    /// Does nothing if not shooting; otherwise the next shot is held back 1.5 to 2 s.
    /// </summary>
    private void stopBeam() {
        // Stop shooting beam attack
        if (isShootingBeam) {
            isShootingBeam = false;
            beamMesh.SetActive(false);
            plasmaBeamEffectScript.enabled = false;
            beamSmoke.Stop();

            // Stop beam sound
            stopBeamSound();

            // Reset time till next shot
            nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(1.5f, 2f);
        }
    }

    private void playBeamSound() {
        // Play beam sound
        if (!beamSound.isPlaying() && activeBeamSounds < 3) {
            activeBeamSounds++;
            beamSound.play();
        }
    }

    private void stopBeamSound() {
        // Stop beam sound
        if (beamSound.isPlaying()) {
            // The shared count only drops here, when the sound is still playing at stop time.
            activeBeamSounds--;
            beamSound.stop();
        }
    }

    // Rotate towards detected enemy
    private void rotateTowardsEnemy() {
        // First, the aim direction: turned from the rest direction toward the target, but by at
        // most 2 radians.
        Vector3 newDir = Vector3.RotateTowards(beamInitDir.forward, getTargetPoint() - beamInitDir.position, 2f, 0f);
        beamTargetDir.rotation = Quaternion.LookRotation(newDir);

        // Then the beam follows that direction at up to 3 radians per second.
        newDir = Vector3.RotateTowards(beam.forward, beamTargetDir.forward, 3f * Time.deltaTime, 0f);
        beam.rotation = Quaternion.LookRotation(newDir);
    }

    // Get target point
    private Vector3 getTargetPoint() {
        // Small animal, shoot at midpoint
        if (enemySearcherScript.getClosestEnemy().getAnimalScript().getAnimalMass() < 60f) {
            // getTargetPoint dereferences the closest enemy, so callers must check it is not null.
            // Animals under mass 60 are aimed at their midpoint.
            return enemySearcherScript.getClosestEnemyMidPointPosition();
        }

        // Big animal, shoot at damage point
        else {
            return enemySearcherScript.getClosestDamagePointPosition();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so stopBeam below still runs on live objects.
    /// </summary>
    protected override void deactivateExtra() {
        Destroy(enemySearcherScript);
        Destroy(beamMesh);
        Destroy(this);
        stopBeam();
    }

    protected override void activateExtra() {
        enemySearcherScript.setDetectionRange(animalScript.enemySearcher.getDetectionRange());
        enemySearcherScript.animalScriptObject = animalScript.gameObject;
        enemySearcherScript.gameObject.SetActive(true);
        // Activating any beam resets the shared sound count for every beam.
        activeBeamSounds = 0;

        // Initialize to now, still need to wait to shoot
        nextTimeToShoot = Time.timeSinceLevelLoad + Util.rand(0f, 0.5f);
    }

    public override float getPrice() {
        return 200f;
    }
}
