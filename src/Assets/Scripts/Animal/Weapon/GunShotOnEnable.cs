/*
 * Fires one bullet each time this object is enabled, from the object's position. The bullet's
 * heading is transform.forward turned by Euler angles drawn from Util.rand(0, shotDeviation) on
 * each axis, and the bullet gets this script's damage and owning animal.
 */
using UnityEngine;

public class GunShotOnEnable : MonoBehaviour
{

    public float shotDeviation;
    public GameObject bulletPrefab;
    public float damage;

    private IAnimal animalScript;

    private void OnEnable() {
        Vector3 direction = Quaternion.Euler(Util.rand(0, shotDeviation), Util.rand(0, shotDeviation), Util.rand(0, shotDeviation)) * transform.forward;
        GameObject bulletObj = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
        bulletObj.transform.forward = direction;
        Bullet bullet = bulletObj.GetComponent<Bullet>();
        bullet.setHitDamage(damage);
        bullet.setAnimalScript(animalScript);
    }

    /// <summary>
    /// Multiplies the stored damage rather than replacing it, so each call compounds on the
    /// previous value.
    /// </summary>
    public void setDamage(float damageMultiplier) {
        damage *= damageMultiplier;
    }

    public void setAnimalScript(IAnimal animalScript) {
        this.animalScript = animalScript;
    }

}
