/*
 * Plays a sound on enable at most once per cooldown per sound type; all instances share the static
 * map of next allowed times.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundOnEnableControlled : MonoBehaviour
{
	public enum ControlledSoundType
	{
		Piercer,
		MachineGun,
		MiniMissile,
		Harpoon
	}

	private static Dictionary<ControlledSoundType, float> times = new Dictionary<ControlledSoundType, float>();

	public AudioClip sound;

	public float volume;

	public float spacialBlend;

	public ControlledSoundType soundType;

	public float minDelay;

	public float maxDelay;

	private void OnEnable()
	{
		if (!times.ContainsKey(soundType) || Time.timeSinceLevelLoad > times[soundType])
		{
			// The next sound of this type is refused until a delay drawn by Util.rand from
			// minDelay and maxDelay has passed.
			times[soundType] = Time.timeSinceLevelLoad + Util.rand(minDelay, maxDelay);
			AudioManager.addAudioJob(new AudioJob(sound, base.transform.position, volume, spacialBlend));
		}
	}

	public static void initTimes()
	{
		// Stored times are level-relative, so clearing them keeps later times from a previous
		// level from muting sounds.
		times = new Dictionary<ControlledSoundType, float>();
	}
}
