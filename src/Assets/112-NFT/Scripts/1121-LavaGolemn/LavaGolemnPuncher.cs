/*
 * Plays sparks and one of three punch sounds when its trigger touches a solid collider outside its
 * own animal, at most once per second. Contacts on layer 11 and with other triggers are ignored
 * and do not start the cooldown.
 */
using UnityEngine;

public class LavaGolemnPuncher : MonoBehaviour
{
    public Transform animal;
    public AudioClip punchSound1;
    public AudioClip punchSound2;
    public AudioClip punchSound3;
    public ParticleSystem sparks;
    
    private float nextTimeCanHit;

    private void OnTriggerEnter(Collider other)
    {
        if (Time.timeSinceLevelLoad > nextTimeCanHit)
        {
            if (!other.transform.IsChildOf(animal) && other.gameObject.layer != 11)
            {
                if (!other.isTrigger)
                {
                    nextTimeCanHit = Time.timeSinceLevelLoad + 1.0f;
                    sparks.Play();
                    Util.playOneOfThreeSounds(punchSound1, punchSound2, punchSound3, transform.position, 0.3f, 0.8f);
                }
            }
        }
    }
    
}
