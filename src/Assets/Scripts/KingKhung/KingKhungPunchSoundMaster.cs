/*
 * Plays one of seven punch clips at this object's position through AudioManager, at most once per
 * coolOffTime. Any number of detect scripts can call makeSound on the same master, and they all
 * share its one cooldown.
 */
using UnityEngine;

public class KingKhungPunchSoundMaster : MonoBehaviour
{
    public float volume;
    public float coolOffTime;

    public AudioClip punchSound1;
    public AudioClip punchSound2;
    public AudioClip punchSound3;
    public AudioClip punchSound4;
    public AudioClip punchSound5;
    public AudioClip punchSound6;
    public AudioClip punchSound7;

    private float nextTimeCanSound = 0;

    void OnEnable()
    {
        // Clears the cooldown on enable, so a deadline left over from earlier cannot block the
        // first sound.
        nextTimeCanSound = 0;
    }


    public void makeSound()
    {
        // The comparison is strict: with coolOffTime 0.3 and a sound at 10.0, the next one can
        // play only after 10.3.
        if (Time.timeSinceLevelLoad > nextTimeCanSound)
        {
            nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
            // The integer Random.Range gives 0 to 6, so each of the seven clips has an equal
            // chance.
            int i = Random.Range(0, 7);
            if (i == 0)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound1, transform.position, volume, 0.5f));
            }
            else if (i == 1)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound2, transform.position, volume, 0.5f));
            }
            else if (i == 2)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound3, transform.position, volume, 0.5f));
            }
            else if (i == 3)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound4, transform.position, volume, 0.5f));
            }
            else if (i == 4)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound5, transform.position, volume, 0.5f));
            }
            else if (i == 5)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound6, transform.position, volume, 0.5f));
            }
            else if (i == 6)
            {
                AudioManager.addAudioJob(new AudioJob(punchSound7, transform.position, volume, 0.5f));
            }
        }
    }
}
