/*
 * Handles trigger hits from a blade collider. The cooldown times, sounds, team and owner all live
 * in the linked SharpDamageInflicterMaster. A collider with no DamageTaker plays a metal clank at
 * most once every 0.3 s, but not if it belongs to the same fighter or is on layer 11. A
 * DamageTaker from another team receives damage and a flesh sound, plus a blood splash when gore
 * is on, also limited to once every 0.3 s.
 */
using UnityEngine;

public class SharpDamageInflicter : MonoBehaviour
{
    public SharpDamageInflicterMaster sharpDamageInflicterMaster;
    public GameObject bloodSplashPrefab;
    public float damage;

    void OnTriggerEnter(Collider other)
    {
        DamageTaker dt = other.GetComponent<DamageTaker>();

        if (dt == null)
        {
            if (Time.timeSinceLevelLoad > sharpDamageInflicterMaster.getNextTimeCanMetalSound() &&
                !sharpDamageInflicterMaster.belongsToFigther(other.transform) &&
                other.gameObject.layer != 11)
            {
                sharpDamageInflicterMaster.playMetalHitSound();
                sharpDamageInflicterMaster.setNextTimeCanMetalSound(Time.timeSinceLevelLoad + 0.3f);
            }

        }
        else if (Time.timeSinceLevelLoad > sharpDamageInflicterMaster.getNextTimeCanDoDamage() &&
                 dt.getTeam() != sharpDamageInflicterMaster.getTeam() )
        {
            sharpDamageInflicterMaster.playFleshHitSound();
            sharpDamageInflicterMaster.setNextTimeCanDoDamage(Time.timeSinceLevelLoad + 0.3f);
            
            if (GameSettings.isGoreOn())
            {
                GameObject bloodSplash = Instantiate(bloodSplashPrefab, transform.position, Quaternion.identity);
                // The splash faces upward and is parented under the hit DamageTaker's parent, so
                // it follows the struck body.
                bloodSplash.transform.forward = Vector3.up;
                bloodSplash.transform.parent = dt.transform.parent;

                bloodSplash.GetComponent<BloodSplashControl>().animal = sharpDamageInflicterMaster.animalObject.transform;
                bloodSplash.GetComponent<BloodSplashControl>().bloodType = dt.getBloodType();
            }


            // The sword Rigidbody and the attacking animal are passed along with the damage
            // amount.
            dt.dealDirectDamage(damage, sharpDamageInflicterMaster.swordRigidBody, sharpDamageInflicterMaster.getAnimal());

        }

        

    }
}
