/*
 * Destroys the linked object whenever this component's object is destroyed.
 */
using UnityEngine;

public class DestroyOnDestroy : MonoBehaviour
{
    public GameObject obiekt;

    private void OnDestroy()
    {
        Destroy(obiekt);
    }
}
