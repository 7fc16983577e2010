/*
 * Runs the player's weapon actions, chosen by an FPSWeaponEnum value. attack hands off to one
 * shoot method per weapon. Each shoot method checks its own cooldown time against
 * Time.timeSinceLevelLoad and then checks the caller's ammo dictionary. The handgun, blood gun,
 * shotgun and rifle fire through gunScript.shoot. The grenade launcher and pulse blaster spawn
 * rigidbody projectiles instead. The pulse blaster also needs pullTrigger to set its animator's
 * "shoot" bool before attack will fire, and releaseTrigger to clear it. showWeapon switches which
 * weapon model is visible and plays its show animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPSWeapon : MonoBehaviour {

    public Animator handsAnimator;
    public FPSGun gunScript;

    public AudioClip noAmmoSound;
    public AudioSource audioSource;
    public GameObject handgun;
    public AudioClip handGunShootSound;
    public ParticleSystem handgunShootFlash;

    public GameObject shotgun;
    public AudioClip shotgunShootSound;
    public ParticleSystem shotgunShootFlash;

    public GameObject rifle;
    public AudioClip rifleShootSound;
    public ParticleSystem rifleShootFlash;

    public GameObject grenadeLauncher;
    public AudioClip grenadeLauncherLaunchSound;
    public ParticleSystem grenadeLauncherShootSmoke;
    public GameObject grenadeForGrenadeLauncherPrefab;
    public Transform grenadeLauncherLaunchPoint;

    public GameObject pulseBlaster;
    public GameObject pulseBlasterMissilePrefab;
    public Transform pulseBlasterMissilePrefabPos;
    public AudioClip pulseBlasterShootSound;
    public Animator pulseBlasterAnimator;
    public ParticleSystem pulseBlasterFlash;

    /// <summary>
    /// Shared by every pulse blaster raycast and read only right after the Raycast call that fills
    /// it.
    /// </summary>
    RaycastHit hit;

    /// <summary>
    /// Earliest time, in seconds since level load, at which each weapon may act again. All start at
    /// 0, so the first shot passes once the level clock is above 0. The check is strict, so a call
    /// at exactly the stored time is refused.
    /// </summary>
    float nextTimeCanShootHandGun;
    float nextTimeCanShootBloodGun;
    float nextTimeCanShootShotgun;
    float nextTimeCanShootRifle;
    float nextTimeCanLaunchGrenade;
    float nextTimeCanShootPulseBlaster;

    public GameObject bigBloodExplosion;
    public GameObject mediumBloodExplosion;
    public GameObject smallBloodExplosion;

    public GameObject Bloodgun;
    public AudioClip BloodShootSound;
    public ParticleSystem BloodShootFlash;

    /// <summary>
    /// Only the pulse blaster reacts to a release, by clearing its animator's "shoot" bool. Every
    /// other weapon ignores it.
    /// </summary>
    public void releaseTrigger(FPSWeaponEnum weapon, Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (weapon == FPSWeaponEnum.PULSE_BLASTER) {
            pulseBlasterReleaseTrigger();
        }
    }
    /// <summary>
    /// Only the pulse blaster reacts here. Setting "shoot" lets its animator reach the state that
    /// shootPulseBlaster waits for.
    /// </summary>
    public void pullTrigger(FPSWeaponEnum weapon, Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (weapon == FPSWeaponEnum.PULSE_BLASTER) {
            pulseBlasterPullTrigger();
            return;
        }
    }
    /// <summary>
    /// Runs at most one shoot method, and an unmatched weapon value does nothing. weaponsAmmo must
    /// hold a key for the chosen weapon, because each shooter reads it with the indexer, which
    /// throws KeyNotFoundException for a missing key.
    /// </summary>
    public void attack(FPSWeaponEnum weapon, Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (weapon == FPSWeaponEnum.HAND_GUN) {
            shootHandgun(playerCam, animRB, animal, ref weaponsAmmo, damageMultiplier);
            return;
        }
        if (weapon == FPSWeaponEnum.SHOT_GUN) {
            shootShotgun(playerCam, animRB, animal, ref weaponsAmmo, damageMultiplier);
            return;
        }
        if (weapon == FPSWeaponEnum.ASSAULT_RIFLE) {
            shootRifle(playerCam, animRB, animal, ref weaponsAmmo, damageMultiplier);
            return;
        }
        if (weapon == FPSWeaponEnum.GRENADE_LAUNCHER) {
            shootGrenadeLauncher(playerCam, animRB, animal, ref weaponsAmmo, damageMultiplier);
            return;
        }
        if (weapon == FPSWeaponEnum.PULSE_BLASTER) {
            shootPulseBlaster(playerCam, animRB, animal, ref weaponsAmmo, damageMultiplier);
            return;
        }
        if (weapon == FPSWeaponEnum.BLOOD_GUN) {
            shootBloodGun(playerCam, animRB, animal, ref weaponsAmmo, damageMultiplier);
            return;
        }

    }

    /// <summary>
    /// Hides all six models first, so at most one is visible afterwards. The blood gun reuses the
    /// handgun show animation. Any other value leaves every model hidden and plays "Idle".
    /// </summary>
    public void showWeapon(FPSWeaponEnum weapon) {
        handgun.SetActive(false);
        shotgun.SetActive(false);
        rifle.SetActive(false);
        grenadeLauncher.SetActive(false);
        pulseBlaster.SetActive(false);

        Bloodgun.SetActive(false);
        if (weapon == FPSWeaponEnum.HAND_GUN) {
            handgun.SetActive(true);
            handsAnimator.Play("HandGunShow");
            return;
        }
        if (weapon == FPSWeaponEnum.SHOT_GUN) {
            shotgun.SetActive(true);
            handsAnimator.Play("ShotGunShow");
            return;
        }
        if (weapon == FPSWeaponEnum.ASSAULT_RIFLE) {
            rifle.SetActive(true);
            handsAnimator.Play("RifleShow");
            return;
        }
        if (weapon == FPSWeaponEnum.GRENADE_LAUNCHER) {
            grenadeLauncher.SetActive(true);
            handsAnimator.Play("GrenadeLauncherShow");
            return;
        }
        if (weapon == FPSWeaponEnum.PULSE_BLASTER) {
            pulseBlaster.SetActive(true);
            handsAnimator.Play("PulseBlasterShow");
            return;
        }
        if (weapon == FPSWeaponEnum.BLOOD_GUN) {
            Bloodgun.SetActive(true);
            handsAnimator.Play("HandGunShow");
            return;
        }

        handsAnimator.Play("Idle");
    }

    private void shootHandgun(Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        // The cooldown is set before the ammo check, so with no ammo the empty sound plays at most
        // once per 0.5 s. Example: a call at 3.0 fires and stores 3.5, and calls up to and
        // including 3.5 do nothing.
        if (Time.timeSinceLevelLoad > nextTimeCanShootHandGun) {
            nextTimeCanShootHandGun = Time.timeSinceLevelLoad + 0.5f;
            if (weaponsAmmo[FPSWeaponEnum.HAND_GUN] > 0) {
                // Damage is 100 scaled by damageMultiplier, so a multiplier of 1.5 gives 150. The
                // other arguments are passed as given.
                gunScript.shoot(playerCam, handGunShootSound, 0.3f, handgunShootFlash, smallBloodExplosion, 100 * damageMultiplier, 600, animRB, animal);
                handsAnimator.Play("HandGunShoot");
                weaponsAmmo[FPSWeaponEnum.HAND_GUN] = weaponsAmmo[FPSWeaponEnum.HAND_GUN] - 1;
                return;
            } else {
                AudioSource.PlayClipAtPoint(noAmmoSound, playerCam.position, 0.5f);
                return;
            }
        }
    }
    private void shootBloodGun(Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (Time.timeSinceLevelLoad > nextTimeCanShootBloodGun) {
            nextTimeCanShootBloodGun = Time.timeSinceLevelLoad + 0.5f;
            if (weaponsAmmo[FPSWeaponEnum.BLOOD_GUN] > 0) {
                // Follows the handgun flow, but passes the damage as -100 times the multiplier and
                // spends BLOOD_GUN ammo.
                gunScript.shoot(playerCam, BloodShootSound, 0.3f, handgunShootFlash, smallBloodExplosion, -100 * damageMultiplier, 600, animRB, animal);
                handsAnimator.Play("HandGunShoot");
                weaponsAmmo[FPSWeaponEnum.BLOOD_GUN] = weaponsAmmo[FPSWeaponEnum.BLOOD_GUN] - 1;
                return;
            } else {
                AudioSource.PlayClipAtPoint(noAmmoSound, playerCam.position, 0.5f);
                return;
            }
        }
    }

    private void shootShotgun(Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (Time.timeSinceLevelLoad > nextTimeCanShootShotgun) {
            // 1 s cooldown. Base damage is 300 times the multiplier.
            nextTimeCanShootShotgun = Time.timeSinceLevelLoad + 1f;
            if (weaponsAmmo[FPSWeaponEnum.SHOT_GUN] > 0) {
                gunScript.shoot(playerCam, shotgunShootSound, 0.3f, shotgunShootFlash, mediumBloodExplosion, 300 * damageMultiplier, 1500, animRB, animal);
                handsAnimator.Play("ShotGunShoot");
                weaponsAmmo[FPSWeaponEnum.SHOT_GUN] = weaponsAmmo[FPSWeaponEnum.SHOT_GUN] - 1;
                return;
            } else {
                audioSource.PlayOneShot(noAmmoSound, 0.5f);
                return;
            }
        }
    }
    private void shootRifle(Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (Time.timeSinceLevelLoad > nextTimeCanShootRifle) {
            // The 0.2 s cooldown allows at most five rifle shots per second, each for 120 times
            // the multiplier.
            nextTimeCanShootRifle = Time.timeSinceLevelLoad + 0.2f;

            if (weaponsAmmo[FPSWeaponEnum.ASSAULT_RIFLE] > 0) {
                gunScript.shoot(playerCam, rifleShootSound, 0.5f, rifleShootFlash, mediumBloodExplosion, 120 * damageMultiplier, 800, animRB, animal);
                handsAnimator.Play("RifleShoot");
                weaponsAmmo[FPSWeaponEnum.ASSAULT_RIFLE] = weaponsAmmo[FPSWeaponEnum.ASSAULT_RIFLE] - 1;
                return;
            } else {
                audioSource.PlayOneShot(noAmmoSound, 0.5f);
                return;
            }
        }
    }

    private void shootGrenadeLauncher(Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        if (Time.timeSinceLevelLoad > nextTimeCanLaunchGrenade) {
            // 2 s cooldown between launches, checked before the ammo.
            nextTimeCanLaunchGrenade = Time.timeSinceLevelLoad + 2f;

            if (weaponsAmmo[FPSWeaponEnum.GRENADE_LAUNCHER] > 0) {
                GameObject grenede = Instantiate(grenadeForGrenadeLauncherPrefab, grenadeLauncherLaunchPoint.position, grenadeLauncherLaunchPoint.rotation);
                // Launches the grenade at speed 20 along the launch point's forward axis.
                grenede.GetComponent<Rigidbody>().velocity = grenadeLauncherLaunchPoint.forward * 20;
                // The grenade is parented under the firing animal's transform.
                grenede.transform.parent = animal.transform;
                // The grenade needs a child named "Explosion" that carries MineExplosion. Only
                // this clone's maxDamage is scaled, so a maxDamage of 80 with a multiplier of 2
                // becomes 160 while the prefab keeps 80.
                MineExplosion modifiedScript = grenede.transform.Find("Explosion").GetComponent<MineExplosion>();
                modifiedScript.ownerAnimal = animal;
                modifiedScript.maxDamage = modifiedScript.maxDamage * damageMultiplier;
                grenadeLauncherShootSmoke.Play();
                audioSource.PlayOneShot(grenadeLauncherLaunchSound, 0.5f);
                handsAnimator.Play("GrenadeLauncherShoot");
                weaponsAmmo[FPSWeaponEnum.GRENADE_LAUNCHER] = weaponsAmmo[FPSWeaponEnum.GRENADE_LAUNCHER] - 1;
                return;
            } else {
                audioSource.PlayOneShot(noAmmoSound, 0.5f);
                return;
            }
        }
    }
    private void pulseBlasterPullTrigger() {
        pulseBlasterAnimator.SetBool("shoot", true);
    }

    private void pulseBlasterReleaseTrigger() {
        pulseBlasterAnimator.SetBool("shoot", false);
    }

    private void shootPulseBlaster(Transform playerCam, Rigidbody animRB, IAnimal animal, ref Dictionary<FPSWeaponEnum, int> weaponsAmmo, float damageMultiplier) {
        // Fires only while layer 0 of the pulse blaster animator is in "PulseBlasterShoot", which
        // depends on pullTrigger having set "shoot". The 0.15 s cooldown applies on top of that.
        if (pulseBlasterAnimator.GetCurrentAnimatorStateInfo(0).IsName("PulseBlasterShoot") && Time.timeSinceLevelLoad > nextTimeCanShootPulseBlaster) {
            nextTimeCanShootPulseBlaster = Time.timeSinceLevelLoad + 0.15f;

            if (weaponsAmmo[FPSWeaponEnum.PULSE_BLASTER] > 0) {
                // Ammo is spent before the missile is spawned.
                weaponsAmmo[FPSWeaponEnum.PULSE_BLASTER] = weaponsAmmo[FPSWeaponEnum.PULSE_BLASTER] - 1;
                pulseBlasterFlash.Play();
                audioSource.PlayOneShot(pulseBlasterShootSound, 0.5f);
                handsAnimator.Play("PulseBlasterShoot");
                GameObject newMissile = Instantiate(pulseBlasterMissilePrefab, pulseBlasterMissilePrefabPos.position, pulseBlasterMissilePrefabPos.rotation);
                newMissile.transform.parent = animal.transform;

                // The ray starts 0.5 units in front of the camera and reaches up to 1000 units on
                // gunScript.hitLayer. On a hit, the missile flies from its spawn point toward the
                // hit point at speed 70.
                if (Physics.Raycast(playerCam.position + playerCam.forward * 0.5f, playerCam.forward, out hit, 1000.0f, gunScript.hitLayer)) {
                    newMissile.GetComponent<Rigidbody>().velocity = Vector3.Normalize(hit.point - pulseBlasterMissilePrefabPos.position) * 70;
                } else {
                    // On a miss, the missile aims at a point 150 units ahead of the camera, still
                    // at speed 70.
                    newMissile.GetComponent<Rigidbody>().velocity = Vector3.Normalize((playerCam.position + (playerCam.forward * 150)) - pulseBlasterMissilePrefabPos.position) * 70;
                }

                // The missile is told its owner and damage multiplier after its velocity is set.
                PulseBlasterMissile missileScript = newMissile.GetComponent<PulseBlasterMissile>();
                missileScript.setAnimal(animal);
                missileScript.setDamageMultiplier(damageMultiplier);
            } else {
                audioSource.PlayOneShot(noAmmoSound, 0.5f);
                return;
            }
        }
    }
}
