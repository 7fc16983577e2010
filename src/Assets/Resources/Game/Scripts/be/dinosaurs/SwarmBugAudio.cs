/*
 * Plays the bug's wing sound from a random start offset of 0 to 2 s when asked to play. A static
 * counter limits how many bugs can start the sound, allowing no more than 5. State 1 waits to
 * start, and state 2 waits for the sound to stop before freeing its slot.
 */
using UnityEngine;

public class SwarmBugAudio : MonoBehaviour
{
    public AudioSource audioSource;

    private static int soundCount;

    private int state = 1;

    private void Start()
    {
        soundCount = 0;
    }

    public void process(bool play)
    {
        if (state == 1)
        {
            if (play && soundCount < 5)
            {
                soundCount++;
                audioSource.time = Util.rand(0, 2);
                audioSource.Play();
                state = 2;
            }
        }
        else if (state == 2)
        {
            if (!play)
            {
                audioSource.Stop();
            }

            // Frees the slot whether playback was stopped above or ended by itself.
            if (!audioSource.isPlaying)
            {
                soundCount--;
                state = 1;
            }
        }
    }

    public void destroy()
    {
        // Gives back a slot only while the source is still playing.
        if (audioSource.isPlaying)
        {
            soundCount--;
        }

        Destroy(gameObject);
    }
}
