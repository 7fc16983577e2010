/*
 * Gives a damaged animal one VenomInflicter child. If a child with that name already sits under
 * the animal's root, its rate is topped up. Otherwise a prefab is spawned, parented, named and
 * given the rate.
 */
using UnityEngine;

public class IVenomInjector : MonoBehaviour
{
    private static string VENOM_INFLICTER_NAME = "VenomInflicter";

    public float venomTopUpRate;

    public GameObject venomInflicterPrefab;

    public void injectVenom(DamageTaker damageTaker)
    {
        // Transform.Find with a plain name checks only direct children, so the name set below is
        // what later injections match.
        Transform venomInflicterNode = damageTaker.getAnimalScript().transform.Find(VENOM_INFLICTER_NAME);

        if (venomInflicterNode!=null)
        {
            venomInflicterNode.GetComponent<VenomInflicter>().topUpVenomRate(venomTopUpRate);
            return;
        }

        venomInflicterNode = Instantiate(venomInflicterPrefab, new Vector3(0,0,0), Quaternion.identity).transform;

        venomInflicterNode.parent = damageTaker.getAnimalScript().transform;
        venomInflicterNode.name = VENOM_INFLICTER_NAME;
        venomInflicterNode.GetComponent<VenomInflicter>().setVenomRate(venomTopUpRate);

    }
}
