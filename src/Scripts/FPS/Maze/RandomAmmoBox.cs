/*
 * Shows exactly one of five ammo boxes, picked by FPSMazeBattleManage.FIXED_WEAPON, and removes
 * itself when that box calls back. Awake hides every box before Start runs, so only the chosen one
 * becomes visible.
 */
using UnityEngine;

public class RandomAmmoBox: MonoBehaviour {

    [SerializeField]
    AmmoBox handgun;
    [SerializeField]
    AmmoBox shotgun;
    [SerializeField]
    AmmoBox rifle;
    [SerializeField]
    AmmoBox grenadeLauncher;
    [SerializeField]
    AmmoBox pulseBlaster;

    void Awake() {
        handgun.gameObject.SetActive(false);
        shotgun.gameObject.SetActive(false);
        rifle.gameObject.SetActive(false);
        grenadeLauncher.gameObject.SetActive(false);
        pulseBlaster.gameObject.SetActive(false);
        // Registers this component's OnDestroy as each box's onDestroy callback, so a box calling
        // it destroys this whole container.
        handgun.onDestroy = OnDestroy;
        shotgun.onDestroy = OnDestroy;
        rifle.onDestroy = OnDestroy;
        grenadeLauncher.onDestroy = OnDestroy;
        pulseBlaster.onDestroy = OnDestroy;
    }

    void Start() {
        switch (FPSMazeBattleManage.FIXED_WEAPON) {
            // Any value without its own case, such as BLOOD_GUN, falls to the handgun box.
            default: 
            case FPSWeaponEnum.HAND_GUN:
                handgun.gameObject.SetActive(true);
                break;
            case FPSWeaponEnum.SHOT_GUN:
                shotgun.gameObject.SetActive(true);
                break;
            case FPSWeaponEnum.ASSAULT_RIFLE:
                rifle.gameObject.SetActive(true);
                break;
            case FPSWeaponEnum.GRENADE_LAUNCHER:
                grenadeLauncher.gameObject.SetActive(true);
                break;
            case FPSWeaponEnum.PULSE_BLASTER:
                pulseBlaster.gameObject.SetActive(true);
                break;
        }
    }

    void OnDestroy() {
        Destroy(gameObject);
    }
}
