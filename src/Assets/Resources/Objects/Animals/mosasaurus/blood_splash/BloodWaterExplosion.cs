/*
 * Chooses the materials of a two-part blood splash from bloodType when the splash starts. The
 * mosasaurus fight code sets that field right after instantiating the prefab.
 */
using UnityEngine;

public class BloodWaterExplosion : MonoBehaviour {

    public BloodType bloodType;

    public ParticleSystem particleSystem1;
    public ParticleSystem particleSystem2;

    public Material redBloodMat1;
    public Material redBloodMat2;

    public Material insectBloodMat1;
    public Material insectBloodMat2;

    // Use this for initialization
    void Start () {
		if(bloodType == BloodType.RED_BLOOD)
        {
            particleSystem1.GetComponent<Renderer>().material = redBloodMat1;
            particleSystem2.GetComponent<Renderer>().material = redBloodMat2;
            return;
        }

		if(bloodType == BloodType.INSECT_BLOOD)
        {
            particleSystem1.GetComponent<Renderer>().material = insectBloodMat1;
            particleSystem2.GetComponent<Renderer>().material = insectBloodMat2;
            return;
        }

		// NONE hides both particle renderers, and any other value keeps the prefab's own
		// materials.
		if(bloodType == BloodType.NONE)
        {
            particleSystem1.GetComponent<Renderer>().enabled = false;
            particleSystem2.GetComponent<Renderer>().enabled = false;
        }
    }	
}
