/*
 * Plays a hit sound and starts a blood splash when this trigger touches a collider outside the
 * animal's own hierarchy. Sound and blood each have their own cooldown, measured in level time.
 * Enabling the component clears both timers. Disabling it stops any blood flow when gore is on.
 */
using UnityEngine;

public class FlailHit : MonoBehaviour
{
	public Transform animal;
	private IAnimal animalScript;
	
	/// <summary>
	/// Seconds that both cooldowns wait after firing: with 1, a hit at time 10 blocks the next one
	/// until after 11.
	/// </summary>
	private float coolOffTime = 1f;
	private float nextTimeCanSound = 0f;
	private float nextTimeCanBlood = 0f;
	
	public float volume;
	public AudioClip hitSound1;
	public AudioClip hitSound2;
	public AudioClip hitSound3;
	public AudioClip hitSound4;
	
	public BloodSplash bloodSplash;
	
	public GameObject animalScriptObject;
	
	// Use this for initialization
	void Start ()
	{
		animalScript = animalScriptObject.GetComponent<IAnimal>();
    }

	private void OnDisable()
	{
		if(GameSettings.isGoreOn())
		{
			bloodSplash.stopBloodFlow();
		}
	}
	
	private void OnEnable()
	{
		nextTimeCanSound = 0f;
		nextTimeCanBlood = 0f;
	}
	
	void OnTriggerEnter(Collider other)
    {
		if(Time.timeSinceLevelLoad > nextTimeCanSound 
		&& other.transform.IsChildOf(animal) == false)
		{
			nextTimeCanSound = Time.timeSinceLevelLoad + coolOffTime;
			
			// The integer overload of Random.Range excludes the maximum, so this picks one of the
			// four clips, 0 to 3.
			int soundIndex = Random.Range(0, 4);
			
			if(soundIndex == 0)
			{
				AudioManager.addAudioJob(new AudioJob(hitSound1, transform.position, volume, 0.5f));
			}
			else if(soundIndex == 1)
			{
				AudioManager.addAudioJob(new AudioJob(hitSound2, transform.position, volume, 0.5f));
			}
			else if(soundIndex == 2)
			{
				AudioManager.addAudioJob(new AudioJob(hitSound3, transform.position, volume, 0.5f));
			}
			else if(soundIndex == 3)
			{
				AudioManager.addAudioJob(new AudioJob(hitSound4, transform.position, volume, 0.5f));
			}
		}
		
		
		// Splash some blood.
		if(Time.timeSinceLevelLoad > nextTimeCanBlood 
		&& other.transform.IsChildOf(animal) == false)
		{
			DamageTaker otherDT = other.GetComponent<DamageTaker>();
			
			// Blood needs an enemy damage taker and no flow already running; otherwise the blood
			// timer stays unchanged.
			if(otherDT != null
			&& otherDT.getAnimalScript().getTeam() != animalScript.getTeam()
			&& bloodSplash.isBloodFlowingNow() == false)
			{
				nextTimeCanBlood = Time.timeSinceLevelLoad + coolOffTime;
				
				if(GameSettings.isGoreOn())
				{
					bloodSplash.startBloodFlow(otherDT.getBloodType());
				}
			}
		}
    }
}
