/*
 * Applies a blood type to a spawned blood effect at start: it passes the type on to the linked
 * BloodExplosion, then gives the particle renderer the matching material, or hides the renderer
 * for NONE.
 */
using UnityEngine;

public class BloodSingleExplosion : MonoBehaviour
{
    public BloodType bloodType;

    public BloodExplosion bloodExlosion;

    public ParticleSystem blood;
    public Material redBloodMat;
    public Material insectBloodMat;

    void Start()
    {
        bloodExlosion.bloodType = bloodType;

        if (bloodType == BloodType.RED_BLOOD)
        {
            blood.GetComponent<Renderer>().material = redBloodMat;
        }
        else if (bloodType == BloodType.INSECT_BLOOD)
        {
            blood.GetComponent<Renderer>().material = insectBloodMat;
        }
        else if (bloodType == BloodType.NONE)
        {
            blood.GetComponent<Renderer>().enabled = false;
        }
    }

}
