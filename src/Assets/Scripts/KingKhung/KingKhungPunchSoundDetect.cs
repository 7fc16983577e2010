/*
 * A trigger on the creature that asks the master to play a punch sound when it enters a collider
 * outside its own animal hierarchy and not on layer 11 or 13; the master decides whether a sound
 * actually plays.
 */
using UnityEngine;

public class KingKhungPunchSoundDetect : MonoBehaviour
{
    public Transform animal;
    public KingKhungPunchSoundMaster master;

    void OnTriggerEnter(Collider other)
    {
        if (!other.transform.IsChildOf(animal))
        {
            if (other.gameObject.layer != 11 && other.gameObject.layer != 13)
            {
                master.makeSound();
            }
        }
    }
}
