/*
 * Fires the gun for an AI or for first-person control. shoot launches the one grenade when the
 * target is within 12 units and otherwise fires a hitscan bullet; the FPS methods do the same
 * toward an aimed point or along the grenade's own down axis. Each bullet raycasts on hitLayer and
 * stretches the bullet object to the hit distance. It then either damages a DamageTaker of another
 * team (any team with allowFriendlyFire) or spawns a surface splash. Shots only set recoil
 * directions, forces and end times, and FixedUpdate applies them for 0.2 s to the shooter's arm
 * and the hit body.
 */
using UnityEngine;

public class MachineGun : DetachableWeapon {
  public HumanInfo humanInfo;
  public bool allowFriendlyFire;
  public float maxForce;
  public float maxForceToMassRatio;
  public float damage;
  public LayerMask hitLayer;
  public Rigidbody rightArm;
  public GameObject bloodExplosionPrefab;
  public GameObject bulletGroundSplashPrefab;
  public GameObject bulletHardSurfaceSplashPrefab;
  public ParticleSystem gunFlash;
  public AudioClip gunShotSound;
  public AudioClip grenadeLaunchSound;
  public Transform shotPointRef;
  public Transform palmRAngleTarget;
  public GameObject bullet;
  public GameObject grenade;

  /// <summary>
  /// Set by both grenade launches and never cleared, so each gun launches its grenade at most once.
  /// </summary>
  private bool grenadeShot = false;
  private float timeUntilToRecoil;
  private Vector3 recoilDirection;
  private float distanceToTarget;
  private Rigidbody targetRigidBody;
  private float timeUntilToRecoilForTarget;
  private float targetRecoilForce;
  private Vector3 shotTarget;
  private RaycastHit hit;
  /// <summary>
  /// Level time before which shoot holds bullets back. At 0, bullets can fire from the start.
  /// </summary>
  private float delayAfterGrenadeLaunch = 0f;

  void FixedUpdate() {
    // While a shot's 0.2 s window is open, the right arm is pushed with 30 units of force per step
    // opposite the barrel direction.
    if (timeUntilToRecoil > Time.timeSinceLevelLoad) {
      rightArm.AddForce(-recoilDirection * 30f);
    }
    // The hit body is pushed along the shot direction with the force that getRecoilForce chose.
    if (timeUntilToRecoilForTarget > Time.timeSinceLevelLoad && targetRigidBody != null) {
      targetRigidBody.AddForce(recoilDirection * targetRecoilForce);
    }
  }

  public void shoot(GameObject target) {
    // Kept in a field: shootBullet uses this distance for spread and then overwrites it with the
    // distance to the hit point.
    distanceToTarget = Vector3.Distance(palmRAngleTarget.position, target.transform.position);
    if (distanceToTarget < 12f && !grenadeShot) {
      shootGrenade(target);
    } else {
      // Only a grenade launch moves this limit. For 1.5 s after a launch, calls to shoot fire
      // nothing.
      if (Time.timeSinceLevelLoad > delayAfterGrenadeLaunch) {
        shootBullet(target.transform.position);
      }
    }
  }

  private void shootGrenade(GameObject target) {
    AudioManager.addAudioJob(new AudioJob(grenadeLaunchSound, rightArm.transform.position, 0.5f, 0.5f));
    delayAfterGrenadeLaunch = Time.timeSinceLevelLoad + 1.5f;
    grenadeShot = true;
    Grenade grenadeScript = grenade.GetComponent<Grenade>();
    // Launch speed is 9 toward the target, measured from the grenade's current position. detach
    // must come before activate so the Rigidbody exists when Grenade.FixedUpdate reads it.
    grenadeScript.detach(Vector3.Normalize(target.transform.position - grenade.transform.position) * 9f);
    grenadeScript.activate(target);
  }

  private void shootBullet(Vector3 target) {
    AudioManager.addAudioJob(new AudioJob(gunShotSound, rightArm.transform.position, 0.3f, 0.5f));
    gunFlash.Play();
    timeUntilToRecoil = Time.timeSinceLevelLoad + 0.2f;
    recoilDirection = palmRAngleTarget.forward;
    float deviation = 0f;
    // Spread grows linearly from 5 units with no upper cap. At 17.5 units deviation is 0.5, giving
    // ±0.2 sideways and ±0.1 vertical; at 30 units it is 1.
    if (distanceToTarget < 5f) {
      deviation = 0f;
    } else {
      deviation = (distanceToTarget - 5f) / 25f;
    }
    // The random offset is scaled by deviation, so at 5 units or closer the shot goes exactly to
    // the target position.
    shotTarget = target + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.2f, 0.2f), Random.Range(-0.4f, 0.4f)) * deviation;
    if (Physics.Raycast(shotPointRef.position, shotTarget - shotPointRef.position, out hit, 1500f, hitLayer)) {
      // From here on the hit distance sets the drawn bullet length.
      distanceToTarget = Vector3.Distance(palmRAngleTarget.position, hit.point);
      showBullet(distanceToTarget, shotTarget);
      targetRigidBody = getRigidBodyFromShotBody(hit.transform);
      if (targetRigidBody != null) {
        // This first guess comes from the Rigidbody's mass. A valid DamageTaker hit replaces it
        // below with the animal's mass, still within the same 0.2 s window.
        targetRecoilForce = getRecoilForce(targetRigidBody.mass);
        timeUntilToRecoilForTarget = Time.timeSinceLevelLoad + 0.2f;
      }
      DamageTaker damageTaker = hit.collider.GetComponent<DamageTaker>();
      // Damage only goes to another team, unless allowFriendlyFire is set. A same-team DamageTaker
      // falls through to a surface splash.
      if (damageTaker != null && (damageTaker.getTeam() != humanInfo.getTeam() || allowFriendlyFire)) {
        if (GameSettings.isGoreOn()) {
          GameObject bloodSplash = Instantiate(bloodExplosionPrefab, hit.point, Quaternion.identity) as GameObject;
          bloodSplash.transform.forward = -recoilDirection;
          // The blood is parented to the moving body when one was found, so the blood follows the
          // limb.
          bloodSplash.transform.parent = targetRigidBody != null ? targetRigidBody.transform : hit.transform;
          bloodSplash.GetComponent<BloodSplashControl>().animal = damageTaker.getAnimalScript().gameObject.transform;
          bloodSplash.GetComponent<BloodSplashControl>().bloodType = damageTaker.getBloodType();
        }
        targetRecoilForce = getRecoilForce(damageTaker.getAnimalScript().getAnimalMass());
        damageTaker.dealDirectDamage(damage, rightArm, humanInfo.getAnimalScript());
      } else {
        GameObject splash;
        // Layer 11 gets the ground splash prefab and every other layer the hard-surface one.
        // Either splash faces back toward the shooter.
        if (hit.collider.gameObject.layer == 11) {
          splash = Instantiate(bulletGroundSplashPrefab, hit.point, Quaternion.identity) as GameObject;
        } else {
          splash = Instantiate(bulletHardSurfaceSplashPrefab, hit.point, Quaternion.identity) as GameObject;
        }
        splash.transform.forward = -recoilDirection;
      }
    } else {
      // On a miss the bullet is drawn 200 units long toward the aimed point.
      showBullet(200f, shotTarget);
    }
  }

  public bool wasGrenadeShot() {
    return grenadeShot;
  }

  public void shootGrenadeFPS() {
    AudioManager.addAudioJob(new AudioJob(grenadeLaunchSound, rightArm.transform.position, 0.5f, 0.5f));
    delayAfterGrenadeLaunch = Time.timeSinceLevelLoad + 1.5f;
    grenadeShot = true;
    Grenade grenadeScript = grenade.GetComponent<Grenade>();
    // The FPS launch fires along the grenade's down axis at speed 9 with a null target, so Grenade
    // applies no steering.
    grenadeScript.detach(-grenade.transform.up * 9f);
    grenadeScript.activate(null);
  }

  public void shootBulletFPS(Vector3 target) {
    AudioManager.addAudioJob(new AudioJob(gunShotSound, rightArm.transform.position, 0.3f, 0.5f));
    gunFlash.Play();
    timeUntilToRecoil = Time.timeSinceLevelLoad + 0.2f;
    recoilDirection = palmRAngleTarget.forward;
    // Unlike shootBullet, no spread is added here and the post-launch delay is not checked.
    if (Physics.Raycast(shotPointRef.position, target - shotPointRef.position, out hit, 1500f, hitLayer)) {
      distanceToTarget = Vector3.Distance(palmRAngleTarget.position, hit.point);
      showBullet(distanceToTarget, target);
      targetRigidBody = getRigidBodyFromShotBody(hit.transform);
      if (targetRigidBody != null) {
        targetRecoilForce = getRecoilForce(targetRigidBody.mass);
        timeUntilToRecoilForTarget = Time.timeSinceLevelLoad + 0.2f;
      }
      DamageTaker damageTaker = hit.collider.GetComponent<DamageTaker>();
      if (damageTaker != null && (damageTaker.getTeam() != humanInfo.getTeam() || allowFriendlyFire)) {
        if (GameSettings.isGoreOn()) {
          GameObject bloodSplash = Instantiate(bloodExplosionPrefab, hit.point, Quaternion.identity) as GameObject;
          bloodSplash.transform.forward = -recoilDirection;
          bloodSplash.transform.parent = targetRigidBody != null ? targetRigidBody.transform : hit.transform;
          bloodSplash.GetComponent<BloodSplashControl>().animal = damageTaker.getAnimalScript().gameObject.transform;
          bloodSplash.GetComponent<BloodSplashControl>().bloodType = damageTaker.getBloodType();
        }
        targetRecoilForce = getRecoilForce(damageTaker.getAnimalScript().getAnimalMass());
        damageTaker.dealDirectDamage(damage, rightArm, humanInfo.getAnimalScript());
      } else {
        GameObject splash;
        if (hit.collider.gameObject.layer == 11) {
          splash = Instantiate(bulletGroundSplashPrefab, hit.point, Quaternion.identity) as GameObject;
        } else {
          splash = Instantiate(bulletHardSurfaceSplashPrefab, hit.point, Quaternion.identity) as GameObject;
        }
        splash.transform.forward = -recoilDirection;
      }
    } else {
      showBullet(200f, target);
    }
  }

  /// <summary>
  /// Checks the hit transform and then up to four ancestors, in that order, and returns the first
  /// Rigidbody found. Returns null if none of them has one.
  /// </summary>
  Rigidbody getRigidBodyFromShotBody(Transform other) {
    Rigidbody targetRigidBody = other.GetComponent<Rigidbody>();
    if (targetRigidBody == null) {
      if (other.parent != null) {
        Transform parent = other.parent;
        targetRigidBody = parent.GetComponent<Rigidbody>();
        if (targetRigidBody == null && parent.parent != null) {
          parent = parent.parent;
          targetRigidBody = parent.GetComponent<Rigidbody>();
          if (targetRigidBody == null && parent.parent != null) {
            parent = parent.parent;
            targetRigidBody = parent.GetComponent<Rigidbody>();
            if (targetRigidBody == null && parent.parent != null) {
              parent = parent.parent;
              targetRigidBody = parent.GetComponent<Rigidbody>();
            }
          }
        }
      }
    }
    return targetRigidBody;
  }

  void showBullet(float distance, Vector3 target) {
    bullet.SetActive(true);
    bullet.transform.position = shotPointRef.position;
    // Only the z scale is stretched. For example, a hit 11 units away gives a z scale of 20.
    bullet.transform.localScale = new Vector3(1f, 1f, distance / 0.55f);
    // LookAt turns the stretched z axis toward the aimed point.
    bullet.transform.LookAt(target);
  }

  /// <summary>
  /// Gives min(maxForce, maxForceToMassRatio × mass). With maxForce 100 and a cap of 20, a mass of
  /// 2 gets 40 and a mass of 10 gets 100.
  /// </summary>
  float getRecoilForce(float objectMass) {
    float ratio = maxForce / objectMass;
    if (ratio > maxForceToMassRatio) {
      ratio = maxForceToMassRatio;
    }
    return ratio * objectMass;
  }

  public override void detachExtra() {
    // A grenade with no Rigidbody has not yet passed through Grenade.detach. Its gas object,
    // animator object and script are destroyed when the weapon detaches.
    if (grenade.GetComponent<Rigidbody>() == null) {
      Grenade grenadeScript = grenade.GetComponent<Grenade>();
      Destroy(grenadeScript.sleepColliderAnimator.gameObject);
      Destroy(grenadeScript.gas.gameObject);
      Destroy(grenadeScript);
    }
  }
}
