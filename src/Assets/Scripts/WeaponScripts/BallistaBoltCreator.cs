/*
 * Each time this object is enabled, it spawns a bolt aimed at the ballista's target point. The
 * bolt is parented to the owning animal, scaled, and given the ballista's scale, owner and damage.
 * Nothing spawns if the owner is missing or dead.
 */
using UnityEngine;

public class BallistaBoltCreator : MonoBehaviour
{
    public Ballista ballista;
    public GameObject boltPrefab;

    private void OnEnable()
    {
        if (ballista.getAnimalScript() != null && ballista.getAnimalScript().isAlive())
        {
            GameObject boltObject = Instantiate(boltPrefab, transform.position, Quaternion.identity);
            boltObject.transform.forward = (ballista.getTargetPoint() - boltObject.transform.position);
            boltObject.transform.parent = ballista.getAnimalScript().transform;
            boltObject.transform.localScale = boltObject.transform.localScale * ballista.getScale1D();
            boltObject.GetComponent<BallistaBolt>().init(ballista.getScale1D(), ballista.getAnimalScript(), ballista.getDamage());
        }
    }
}
