/*
 * Static helpers shared across the game: random picks, ground-plane distance and angle math,
 * climbing a transform's parents to find a component, and sound playback with cooldowns. The sound
 * methods share soundTimes, which maps a caller-chosen sound ID to the earliest level time that ID
 * may play again, and they pass clips to AudioManager as AudioJob objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Util
{
    public static int getRandFromList(List<int> values)
    {
        // Unity's integer Random.Range excludes its upper bound, so indx runs from 0 to Count-1;
        // on an empty list it yields 0 and the indexing throws.
        int indx = Random.Range(0, values.Count);
        return values[indx];
    }

    public static float getDistance2D(Vector3 point1, Vector3 point2) 
    {
        // Drops y and measures on x and z only: (0,5,0) and (3,0,4) are 5 apart.
        return Vector2.Distance(new Vector2(point1.x, point1.z), new Vector2(point2.x, point2.z));
    }

    public static float angleBetweenForwardDirAndAnimToTargetDir(Vector3 forwarDir, Vector3 anim, Vector3 target) 
    {
        Vector3 newAnimToTargetDir = target - anim;
        // Flattening ignores any height difference. forwarDir is not flattened, and Vector3.Angle
        // is unsigned, from 0 to 180 degrees.
        newAnimToTargetDir = new Vector3(newAnimToTargetDir.x, 0, newAnimToTargetDir.z);

        return Vector3.Angle(forwarDir, newAnimToTargetDir);
    }

    public static float negOrPos()
    {
        if (Random.Range(0, 2) > 0)
            return 1;
        else
            return -1;
    }

    public static void rotateTowardsOnYPlane(Transform source, Transform target, float step)
    {
        // The local point makes the angle relative to the source's current facing. getAngle
        // returns radians, so it is converted to degrees to match step.
        Vector3 local = source.InverseTransformPoint(target.position);
        float angle = Mathf.Rad2Deg * getAngle(local.x, local.z);

        // Turns at most step degrees per call and snaps when closer: with angle 30 and step 5 it
        // turns +5; with angle -3 it turns -3 and ends facing the target.
        if (Mathf.Abs(angle) < step)
            source.localEulerAngles = source.localEulerAngles + new Vector3(0, angle, 0);
        else if (angle > 0)
            source.localEulerAngles = source.localEulerAngles + new Vector3(0, step, 0);
        else if (angle < 0)
            source.localEulerAngles = source.localEulerAngles - new Vector3(0, step, 0);
    }

    public static float getAngle(float x, float y) 
    {
        // Gives the signed angle in radians from +y toward +x, the same as Mathf.Atan2(x, y); for
        // example x=1, y=-1 takes the third quadrant branch: 3.14159 + Atan(-1), about 2.356.
        if (x == 0 && y == 0)
            return 0;
        else if (x == 0 && y > 0)
            return 0;
        else if (x == 0 && y < 0)
            return 3.14159f;
        else if (x > 0 && y == 0)
            return 1.5708f;
        else if (x < 0 && y == 0)
            return -1.5708f;
        else if (x > 0 && y > 0)
            return Mathf.Atan (x / y);
        else if (x > 0 && y < 0)
            return 3.14159f + Mathf.Atan(x / y);
        else if (x < 0 && y < 0)
            return Mathf.Atan(x / y) - 3.14159f;
        else 
            return Mathf.Atan(x / y);
    }

    static Dictionary <string, float> soundTimes = new Dictionary<string, float>();

    public static void initSoundTimes()
    {
        // Time.timeSinceLevelLoad restarts on each level load, so entries left from an earlier
        // level could hold sounds back until the new level's clock catches up.
        soundTimes = new Dictionary<string, float>();
    }

    public static void playSound(AudioClip sound, Vector3 position, float volume, float spacialBlend, string soundID, float timeTillNextPossibleSound)
    {
        if (soundTimes.ContainsKey(soundID) == false || Time.timeSinceLevelLoad > soundTimes[soundID])
        {
            // The next allowed time gets a random 0.8 to 1.2 factor: a cooldown of 1 at time 10
            // reopens the ID somewhere between 10.8 and 11.2.
            soundTimes[soundID] = Time.timeSinceLevelLoad + timeTillNextPossibleSound * Util.rand(0.8f, 1.2f);
            AudioManager.addAudioJob(new AudioJob(sound, position, volume, spacialBlend));
        }
    }

    public static void playOneOfThreeSounds(AudioClip sound1, AudioClip sound2, AudioClip sound3, Vector3 position, float volume, float spacialBlend, string soundID, float timeTillNextPossibleSound)
    {
        if (soundTimes.ContainsKey(soundID) == false || Time.timeSinceLevelLoad > soundTimes[soundID])
        {
            soundTimes[soundID] = Time.timeSinceLevelLoad + timeTillNextPossibleSound * Util.rand(0.8f, 1.2f);
            // The cooldown belongs to the ID, so none of the three clips replays until it passes.
            playOneOfThreeSounds(sound1, sound2, sound3, position, volume, spacialBlend);
        }
    }

    public static void playOneOfThreeSounds(AudioClip sound1, AudioClip sound2, AudioClip sound3, Vector3 position, float volume, float spacialBlend)
    {
        int indx = Random.Range(0, 3);
        if (indx == 0)
            AudioManager.addAudioJob(new AudioJob(sound1, position, volume, spacialBlend));
        else if (indx == 1)
            AudioManager.addAudioJob(new AudioJob(sound2, position, volume, spacialBlend));
        else if (indx == 2)
            AudioManager.addAudioJob(new AudioJob(sound3, position, volume, spacialBlend));
    }

    public static void playOneOfFiveSounds(AudioClip sound1, AudioClip sound2, AudioClip sound3, AudioClip sound4, AudioClip sound5, Vector3 position, float volume, float spacialBlend, string soundID, float timeTillNextPossibleSound)
    {
        if (soundTimes.ContainsKey(soundID) == false || Time.timeSinceLevelLoad > soundTimes[soundID])
        {
            soundTimes[soundID] = Time.timeSinceLevelLoad + timeTillNextPossibleSound * Util.rand(0.8f, 1.2f);
            playOneOfFiveSounds(sound1, sound2, sound3, sound4, sound5, position, volume, spacialBlend);
        }
    }

    public static void playOneOfFiveSounds(AudioClip sound1, AudioClip sound2, AudioClip sound3, AudioClip sound4, AudioClip sound5, Vector3 position, float volume, float spacialBlend)
    {
        int indx = Random.Range(0, 5);
        if (indx == 0)
            AudioManager.addAudioJob(new AudioJob(sound1, position, volume, spacialBlend));
        else if (indx == 1)
            AudioManager.addAudioJob(new AudioJob(sound2, position, volume, spacialBlend));
        else if (indx == 2)
            AudioManager.addAudioJob(new AudioJob(sound3, position, volume, spacialBlend));
        else if (indx == 3)
            AudioManager.addAudioJob(new AudioJob(sound4, position, volume, spacialBlend));
        else if (indx == 4)
            AudioManager.addAudioJob(new AudioJob(sound5, position, volume, spacialBlend));
    }

    public static float max(float value, float max)
    {
        // Acts only as an upper cap: max(7, 5) gives 5, max(3, 5) gives 3.
        if (value > max)
            return max;
        return value;
    }

    public static int rand(int min, int max)
    {
        // Adds one because the integer Random.Range excludes its upper bound, so rand(1, 3) can
        // return 3.
        return Random.Range(min, max + 1);
    }

    public static float rand(float min, float max)
    {
        return Random.Range(min, max);
    }

    public static Rigidbody getRigidBody(Transform obiekt)
    {
        Rigidbody rigidBody = obiekt.GetComponent<Rigidbody>();
        // Climbs the parent chain until a Rigidbody is found, returning null if no transform up to
        // the root has one.
        if (rigidBody == null && obiekt.parent != null)
            rigidBody = getRigidBody(obiekt.parent);
        return rigidBody;
    }

    public static IAnimal getAnimalScript(Transform obiekt)
    {
        IAnimal animal = obiekt.GetComponent<IAnimal>();
        if (animal == null && obiekt.parent != null)
            animal = getAnimalScript(obiekt.parent);
        return animal;
    }

    public static float clamp(float value, float min, float max)
    {
        // max is checked first, so when min exceeds max the result is max.
        if (value > max)
            return max;
        if (value < min)
            return min;
        else
            return value;
    }
}
