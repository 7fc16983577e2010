/*
 * Connects a leg's stats object to its animal and to the leg's damage processor at start, then
 * watches that processor's health each frame. When health reaches zero, it hides the stats object
 * and knocks the leg off: it shows the damage effect, moves the leg under the animal, destroys the
 * processor's object, and, when detaching, frees the joint and adds a weapon component and a tiny
 * sphere collider.
 */
using UnityEngine;

public class RobotML3Leg : MonoBehaviour
{
    public AnimalStats animalStat;
    public IDamageTakerProcessor legSelfProcess;
    public IAnimal animalScript;
    public ConfigurableJoint joint; // for detach effect later
    public GameObject vfxDamage;
    private float scale3D;

    void Start()
    {
        scale3D = transform.lossyScale.x * transform.lossyScale.x * transform.lossyScale.x;
        animalStat.setMainScript(animalScript.pathFindingScript.getMainScript());
        animalStat.setAnimalScript(animalScript);
        animalStat.setDamageProcessor(legSelfProcess);
        // The stats object is switched on only after its main script, animal and damage processor
        // are set.
        animalStat.gameObject.SetActive(true);
    }

    public void deactivate(bool detach)
    {
        vfxDamage.SetActive(true);
        if (animalScript)
            transform.parent = animalScript.transform;
        transform.name = "(Destory)" + transform.name;
        Destroy(legSelfProcess.gameObject);

        if (detach)
        {
            joint.connectedBody = null;
            gameObject.AddComponent<MiscWeapon>();
            gameObject.AddComponent<SphereCollider>().radius = 0.01f;
            Destroy(joint);
        }
    }

    public void Update()
    {
        // Destroying legSelfProcess.gameObject in deactivate also destroys this processor
        // component. Unity's overloaded bool check then reads it as false, so this branch stops
        // firing after the end-of-frame destroy.
        if (legSelfProcess && legSelfProcess.getHealthRatio() <= 0)
        {
            animalStat.gameObject.SetActive(false);
            deactivate(true);
        }
    }
}
