/*
 * Activates the target object each time this component is enabled.
 */
using UnityEngine;

public class EnableOnEnable : MonoBehaviour
{
    public GameObject target;

    private void OnEnable()
    {
        target.SetActive(true);       
    }
}
