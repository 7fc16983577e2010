/*
 * Deactivates the assigned object each time this one is enabled, if one is assigned.
 */
using UnityEngine;

public class DisableOnEnable : MonoBehaviour
{
    public GameObject toBeDisabled;
    private void OnEnable()
    {
        if(toBeDisabled)
            toBeDisabled.SetActive(false);
    }
}
