/*
 * Fills the inherited impact-sound lists on start; hard metal impacts reuse the three hard rock
 * clips, so both surfaces sound the same.
 */
using UnityEngine;

public class BaseballBatSound : MeeleWeaponImpactSound
{
    public AudioClip defaultSound1;
    public AudioClip defaultSound2;
    public AudioClip defaultSound3;

    public AudioClip hardRockSound1;
    public AudioClip hardRockSound2;
    public AudioClip hardRockSound3;

    public override void extraStart()
    {
        defaultSounds.Add(defaultSound1);
        defaultSounds.Add(defaultSound2);
        defaultSounds.Add(defaultSound3);
        
        hardRockSounds.Add(hardRockSound1);
        hardRockSounds.Add(hardRockSound2);
        hardRockSounds.Add(hardRockSound3);
        
        hardMetalSounds.Add(hardRockSound1);
        hardMetalSounds.Add(hardRockSound2);
        hardMetalSounds.Add(hardRockSound3);
    }
}
