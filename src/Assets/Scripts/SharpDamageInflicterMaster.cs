/*
 * Shared hub for a fighter's blade. It holds the owning animal and its team lookup, the sword
 * Rigidbody, and the two hit cooldown times that SharpDamageInflicter reads and writes. It also
 * picks random flesh and metal hit clips and queues them with AudioManager at this object's
 * position. animalScript is only set in Start, so getTeam and getAnimal depend on Start having run
 * first.
 */
using UnityEngine;

public class SharpDamageInflicterMaster : MonoBehaviour
{
    public float volume;
    public GameObject animalObject;
    private IAnimal animalScript;
    public Rigidbody swordRigidBody;
    public AudioClip fleshHit1;
    public AudioClip fleshHit2;
    public AudioClip fleshHit3;
    public AudioClip fleshHit4;
    public AudioClip metalHit1;
    public AudioClip metalHit2;
    public AudioClip metalHit3;
    public AudioClip metalHit4;
    public AudioClip metalHit5;
    public AudioClip metalHit6;
    /// <summary>
    /// Both are times in Time.timeSinceLevelLoad seconds. They start at 0, so hits are allowed as
    /// soon as level time passes 0.
    /// </summary>
    float nextTimeMetalSound;
    float nextTimeDoDamage;

    void Start()
    {
        // animalObject must carry an IAnimal component for getTeam and getAnimal to work.
        animalScript = animalObject.GetComponent<IAnimal>();
    }

    public float getNextTimeCanMetalSound()
    {
        return nextTimeMetalSound;
    }
    public void setNextTimeCanMetalSound(float nextTimeMetalSound)
    {
        this.nextTimeMetalSound = nextTimeMetalSound;
    }
    public float getNextTimeCanDoDamage()
    {
        return nextTimeDoDamage;
    }
    public void setNextTimeCanDoDamage(float nextTimeDoDamage)
    {
        this.nextTimeDoDamage = nextTimeDoDamage;
    }

    public int getTeam()
    {
        return animalScript.getTeam();
    }

    public IAnimal getAnimal()
    {
        return animalScript;
    }

    public void playFleshHitSound()
    {
        // Random.Range with int arguments excludes the upper bound, so i runs from 0 to 3 and each
        // of the four clips is equally likely.
        int i = Random.Range(0, 4);

        if (i == 0)
        {
            AudioManager.addAudioJob(new AudioJob(fleshHit1, transform.position, volume, 0.5f));
        }
        else if (i == 1)
        {
            AudioManager.addAudioJob(new AudioJob(fleshHit2, transform.position, volume, 0.5f));
        }
        else if (i == 2)
        {
            AudioManager.addAudioJob(new AudioJob(fleshHit3, transform.position, volume, 0.5f));
        }
        else if (i == 3)
        {
            AudioManager.addAudioJob(new AudioJob(fleshHit4, transform.position, volume, 0.5f));
        }
    }

    public void playMetalHitSound()
    {
        // i runs from 0 to 5, picking one of the six metal clips with equal chance.
        int i = Random.Range(0, 6);

        if (i == 0)
        {
            AudioManager.addAudioJob(new AudioJob(metalHit1, transform.position, volume, 0.5f));
        }
        else if (i == 1)
        {
            AudioManager.addAudioJob(new AudioJob(metalHit2, transform.position, volume, 0.5f));
        }
        else if (i == 2)
        {
            AudioManager.addAudioJob(new AudioJob(metalHit3, transform.position, volume, 0.5f));
        }
        else if (i == 3)
        {
            AudioManager.addAudioJob(new AudioJob(metalHit4, transform.position, volume, 0.5f));
        }
        else if (i == 4)
        {
            AudioManager.addAudioJob(new AudioJob(metalHit5, transform.position, volume, 0.5f));
        }
        else if (i == 5)
        {
            AudioManager.addAudioJob(new AudioJob(metalHit6, transform.position, volume, 0.5f));
        }
    }

    /// <summary>
    /// Returns true for the animal's own transform and any of its descendants, which keeps the
    /// fighter's own parts from causing a metal clank.
    /// </summary>
    public bool belongsToFigther(Transform obiekt)
    {
        return obiekt.IsChildOf(animalObject.transform);
    }

}
