/*
 * Controls game speed. Holding the middle mouse button while fpsControl reports state 0 runs the
 * game at half speed, and pausing stops time and all audio. setTimeScale scales the physics step
 * and the pitch of all 32 audio sources together with Time.timeScale. Pausing calls
 * setTimeScale(1) and then sets Time.timeScale to 0 directly, which leaves fixedDeltaTime and
 * pitch at their normal values.
 */
using UnityEngine;

public class TimeSpeedControl : MonoBehaviour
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
    public AudioSource backgroundAudioSource;
    public AudioSource generalAudioSource;
    public FPSControl fpsControl;

    private bool timePaused;
    /// <summary>
    /// The physics step is captured at Start. Every scaled value is computed from it rather than
    /// from the current fixedDeltaTime, so repeated slowdowns don't compound.
    /// </summary>
    private float fixedDeltaTimeInit;

    void Start()
    {
        fixedDeltaTimeInit = Time.fixedDeltaTime;
    }

    void Update()
    {
        
        // Slow-motion input is ignored while paused, so releasing the button during a pause cannot
        // set the time scale back to 1.
        if (!timePaused)
        {
            // Slowdown only starts in fpsControl state 0, but releasing the button restores normal
            // speed in any state.
            if (Input.GetKeyDown(KeyCode.Mouse2) && fpsControl.getState() == 0)
            {
                setTimeScale(0.5f);
            }
            else if (Input.GetKeyUp(KeyCode.Mouse2))
            {
                setTimeScale(1);
            }
        }

    }

    public void pauseUnpauseTime()
    {
        if (timePaused)
        {
            unpauseTime();
        }
        else
        {
            pauseTime();
        }
    }

    /// <summary>
    /// setTimeScale(1) first cancels any slow motion and restores pitch and the physics step; only
    /// then does timeScale go to 0. AudioListener.pause silences all sources while paused.
    /// </summary>
    public void pauseTime()
    {
        AudioListener.pause = true;
        timePaused = true;
        setTimeScale(1);
        Time.timeScale = 0;
    }


    /// <summary>
    /// Always resumes at normal speed, even if slow motion was on before the pause.
    /// </summary>
    public void unpauseTime()
    {
        AudioListener.pause = false;
        timePaused = false;
        setTimeScale(1);
    }

    private void setTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
        // For example, an initial 0.02 s step at scale 0.5 becomes 0.01 s. That keeps the same
        // number of physics steps per real second, so slowed motion stays smooth.
        Time.fixedDeltaTime = fixedDeltaTimeInit * timeScale;
        // Pitch follows the time scale so sounds slow down by the same factor; every source field
        // must be assigned.
        audioSource1.pitch = timeScale;
        audioSource2.pitch = timeScale;
        audioSource3.pitch = timeScale;
        audioSource4.pitch = timeScale;
        audioSource5.pitch = timeScale;
        audioSource6.pitch = timeScale;
        audioSource7.pitch = timeScale;
        audioSource8.pitch = timeScale;
        audioSource9.pitch = timeScale;
        audioSource10.pitch = timeScale;
        audioSource11.pitch = timeScale;
        audioSource12.pitch = timeScale;
        audioSource13.pitch = timeScale;
        audioSource14.pitch = timeScale;
        audioSource15.pitch = timeScale;
        audioSource16.pitch = timeScale;
        audioSource17.pitch = timeScale;
        audioSource18.pitch = timeScale;
        audioSource19.pitch = timeScale;
        audioSource20.pitch = timeScale;
        audioSource21.pitch = timeScale;
        audioSource22.pitch = timeScale;
        audioSource23.pitch = timeScale;
        audioSource24.pitch = timeScale;
        audioSource25.pitch = timeScale;
        audioSource26.pitch = timeScale;
        audioSource27.pitch = timeScale;
        audioSource28.pitch = timeScale;
        audioSource29.pitch = timeScale;
        audioSource30.pitch = timeScale;
        backgroundAudioSource.pitch = timeScale;
        generalAudioSource.pitch = timeScale;
    }
}
