/*
 * Plays random idle or attack clips at the object's position through the audio manager, spaced by
 * random intervals that subclasses bound. The caller picks a mode by calling processIdleSounds or
 * processAttackSounds each tick. The first call after a mode change only switches the mode and
 * schedules a short random delay, so no clip plays on that call. Subclasses fill both clip lists
 * in startExtraProcessing.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IAnimalAudio : MonoBehaviour
{
    /// <summary>
    /// 1 means the idle schedule is active and 2 means the attack schedule is active. Both modes
    /// share nextTimeToSound.
    /// </summary>
    private int soundMode = 1;
    private float nextTimeToSound;
    protected List<AudioClip> idleSounds = new List<AudioClip>();
    protected List<AudioClip> attackSounds = new List<AudioClip>();

    public abstract void startExtraProcessing();

    public abstract float getMinPeriodForIdleSound();
    public abstract float getMaxPeriodForIdleSound();

    public abstract float getMinPeriodForAttackSound();
    public abstract float getMaxPeriodForAttackSound();

    private void Start()
    {
        // The first idle sound is offset by up to the minimum idle period, so instances created
        // together do not sound in unison.
        nextTimeToSound = Time.timeSinceLevelLoad + Random.Range(0f, getMinPeriodForIdleSound());
        startExtraProcessing();
    }

    public void processIdleSounds()
    {
        if (soundMode == 1)
        {
            if (Time.timeSinceLevelLoad > nextTimeToSound)
            {
                nextTimeToSound = Time.timeSinceLevelLoad +
                                  Random.Range(getMinPeriodForIdleSound(), getMaxPeriodForIdleSound());
                // Random.Range with int arguments excludes the upper bound, so any clip index is
                // valid. With an empty list, index 0 is out of range.
                AudioManager.addAudioJob(new AudioJob(idleSounds[Random.Range(0, idleSounds.Count)],
                    transform.position, 0.5f));
            }
        }
        else
        {
            // A switch back from attack mode resets the timer to between 0 and the minimum idle
            // period, instead of keeping the attack schedule.
            soundMode = 1;
            nextTimeToSound = Time.timeSinceLevelLoad + Random.Range(0f, getMinPeriodForIdleSound());
        }
    }

    public void processAttackSounds()
    {
        // Defaults to full volume. Idle sounds always play at 0.5.
        processAttackSounds(1f);
    }

    public void processAttackSounds(float volume)
    {
        if (soundMode == 2)
        {
            if (Time.timeSinceLevelLoad > nextTimeToSound)
            {
                nextTimeToSound = Time.timeSinceLevelLoad +
                                  Random.Range(getMinPeriodForAttackSound(), getMaxPeriodForAttackSound());
                AudioManager.addAudioJob(new AudioJob(attackSounds[Random.Range(0, attackSounds.Count)],
                    transform.position, volume));
            }
        }
        else
        {
            soundMode = 2;
            // Entering attack mode delays the first attack sound by up to the minimum attack
            // period.
            nextTimeToSound = Time.timeSinceLevelLoad + Random.Range(0f, getMinPeriodForAttackSound());
        }
    }
}
