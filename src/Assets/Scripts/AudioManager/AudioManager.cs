/*
 * Plays sounds requested by any script through a fixed pool of thirty AudioSources. Callers push
 * AudioJob objects into a static queue with addAudioJob or addAudioJobPriority. Each frame, Update
 * hands the queued jobs to free sources in queue order and starts them. It also schedules a
 * coroutine that returns each source to the pool once its clip's length has elapsed. Because both
 * lists are static, the queue and pool are shared by every AudioManager and rebuilt by whichever
 * Start runs, and Start must have run before any job is queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public AudioSource audioSource3;
    public AudioSource audioSource4;
    public AudioSource audioSource5;
    public AudioSource audioSource6;
    public AudioSource audioSource7;
    public AudioSource audioSource8;
    public AudioSource audioSource9;
    public AudioSource audioSource10;
    public AudioSource audioSource11;
    public AudioSource audioSource12;
    public AudioSource audioSource13;
    public AudioSource audioSource14;
    public AudioSource audioSource15;
    public AudioSource audioSource16;
    public AudioSource audioSource17;
    public AudioSource audioSource18;
    public AudioSource audioSource19;
    public AudioSource audioSource20;
    public AudioSource audioSource21;
    public AudioSource audioSource22;
    public AudioSource audioSource23;
    public AudioSource audioSource24;
    public AudioSource audioSource25;
    public AudioSource audioSource26;
    public AudioSource audioSource27;
    public AudioSource audioSource28;
    public AudioSource audioSource29;
    public AudioSource audioSource30;

    /// <summary>
    /// Free sources. Index 0 is taken first and returning sources go to the end, so the pool
    /// rotates through all thirty.
    /// </summary>
    private static List<AudioSource> availableAudioSources;
    /// <summary>
    /// Pending jobs for the current frame, kept as a List so that addAudioJobPriority can insert at
    /// index 0.
    /// </summary>
    private static List<AudioJob> audioJobsQueue;

    // Start is called before the first frame update
    void Start()
    {
        availableAudioSources = new List<AudioSource>();
        audioJobsQueue = new List<AudioJob>();

        availableAudioSources.Add(audioSource1);
        availableAudioSources.Add(audioSource2);
        availableAudioSources.Add(audioSource3);
        availableAudioSources.Add(audioSource4);
        availableAudioSources.Add(audioSource5);
        availableAudioSources.Add(audioSource6);
        availableAudioSources.Add(audioSource7);
        availableAudioSources.Add(audioSource8);
        availableAudioSources.Add(audioSource9);
        availableAudioSources.Add(audioSource10);
        availableAudioSources.Add(audioSource11);
        availableAudioSources.Add(audioSource12);
        availableAudioSources.Add(audioSource13);
        availableAudioSources.Add(audioSource14);
        availableAudioSources.Add(audioSource15);
        availableAudioSources.Add(audioSource16);
        availableAudioSources.Add(audioSource17);
        availableAudioSources.Add(audioSource18);
        availableAudioSources.Add(audioSource19);
        availableAudioSources.Add(audioSource20);
        availableAudioSources.Add(audioSource21);
        availableAudioSources.Add(audioSource22);
        availableAudioSources.Add(audioSource23);
        availableAudioSources.Add(audioSource24);
        availableAudioSources.Add(audioSource25);
        availableAudioSources.Add(audioSource26);
        availableAudioSources.Add(audioSource27);
        availableAudioSources.Add(audioSource28);
        availableAudioSources.Add(audioSource29);
        availableAudioSources.Add(audioSource30);
    }

    // Update is called once per frame
    void Update()
    {
        foreach(AudioJob audioJob in audioJobsQueue)
        {
            // Once the pool runs dry the loop stops, and the Clear below discards the jobs still
            // waiting, so a sound that finds no free source is dropped rather than delayed.
            // Example: 18 jobs with 12 free sources play 12 and drop 6.
            if (availableAudioSources.Count == 0)
            {
                break;
            }

            AudioSource audioSource = availableAudioSources[0];
            availableAudioSources.RemoveAt(0);

            audioSource.clip = audioJob.AudioClip;
            audioSource.transform.position = audioJob.Position;
            audioSource.volume = audioJob.Volume;
            audioSource.spatialBlend = audioJob.SpacialBlend;

            audioSource.Play();
            // The source is held out of the pool for AudioClip.length seconds, measured in scaled
            // time by WaitForSeconds, so it is not reassigned while the clip is still playing.
            StartCoroutine(addAudioSourceBack(audioJob.AudioClip.length, audioSource));
        }

        audioJobsQueue.Clear();
    }

    public static void addAudioJob(AudioJob audioJob)
    {
        audioJobsQueue.Add(audioJob);
    }

    public static void addAudioJobPriority(AudioJob audioJob)
    {
        // Inserting at index 0 puts this job ahead of everything queued this frame, so it is first
        // to get a source when the pool is short.
        audioJobsQueue.Insert(0, audioJob);
    }

    private IEnumerator addAudioSourceBack(float waitTime, AudioSource audioSource)
    {
        yield return new WaitForSeconds(waitTime);
        availableAudioSources.Add(audioSource);
    }
}
