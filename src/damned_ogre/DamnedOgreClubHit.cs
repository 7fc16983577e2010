/*
 * Turns the club's trigger contacts into explosions that carry the owner's damage multiplier. A
 * hit plays sparks, spawns explosionPrefab with its MineExplosion owner set, scales its maxDamage
 * and plays one of three punch sounds.
 */
using UnityEngine;

public class DamnedOgreClubHit: MonoBehaviour
{
    public Transform animal;
    public IAnimal animalScript;
    public AudioClip punchSound1;
    public AudioClip punchSound2;
    public AudioClip punchSound3;
    public GameObject explosionPrefab;
    public ParticleSystem sparks;

    public bool ignoreGround;

    float nextTimeCanHit = 0;
    
    private void OnEnable()
    {
        sparks.Play();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts with the owner's own hierarchy are ignored. The cooldown is only set by a real
        // hit, so at most one explosion happens per second.
        if (Time.timeSinceLevelLoad > nextTimeCanHit && !other.transform.IsChildOf(animal))
        {
            // Colliders on layer 11 are skipped only when ignoreGround is set. Triggers are always
            // skipped.
            if (other.gameObject.layer != 11 || !ignoreGround)
            {
                if (!other.isTrigger)
                {
                    nextTimeCanHit = Time.timeSinceLevelLoad + 1;

                    GameObject newExplosion =
                        Object.Instantiate(explosionPrefab, transform.position, transform.rotation);
                    MineExplosion newExplosionScript = newExplosion.GetComponent<MineExplosion>();
                    newExplosionScript.ownerAnimal = animalScript;
                    // This scales the instance's maxDamage by the owner's multiplier. For example,
                    // 100 with a multiplier of 1.5 becomes 150.
                    newExplosionScript.maxDamage = newExplosionScript.maxDamage * animalScript.getPropsOverride().getDamageMultiplier();
                    
                    Util.playOneOfThreeSounds(punchSound1, punchSound2, punchSound3, transform.position, 0.7f, 0.8f,
                        "DamnedOgreClubHit", 0.1f);
                }
            }
        }
    }
}
