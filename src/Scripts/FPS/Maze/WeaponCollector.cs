/*
 * Forwards each pickup of a weapon, ammo, coins or healing to genericFPS, then plays the matching
 * sound at half volume. The game state changes first and the sound plays second.
 */
using UnityEngine;

public class WeaponCollector: MonoBehaviour {

    public GenericFPS genericFPS;
    public AudioSource audioSource;
    public AudioClip collectAmmoSound;
    public AudioClip collectWeaponSound;
    public AudioClip collectCoinSound;
    public AudioClip collectBloodSound;

    public void collectWeapon(FPSWeaponEnum weapon, int bulletCount) {
        genericFPS.collectWeapon(weapon, bulletCount);
        audioSource.PlayOneShot(collectWeaponSound, 0.5f);
    }

    public void collectAmmo(FPSWeaponEnum weapon, int bulletCount) {
        genericFPS.collectAmmo(weapon, bulletCount);
        audioSource.PlayOneShot(collectAmmoSound, 0.5f);
    }

    public void collectCoin(FPSWeaponEnum weapon, int bulletCount) {
        genericFPS.collectCoin(weapon, bulletCount);
        audioSource.PlayOneShot(collectCoinSound, 0.5f);
    }

    public void collectHeal(int Heal) {
        genericFPS.collectHeal(Heal);
        audioSource.PlayOneShot(collectBloodSound, 0.5f);
    }
}
