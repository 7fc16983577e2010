/*
 * Mirrors this object's active state onto target: enabling this activates target and disabling
 * this deactivates it. A missing target is ignored.
 */
using UnityEngine;

public class StateCopier : MonoBehaviour
{
    public GameObject target;

    private void OnEnable()
    {
        if (target != null)
        {
            target.SetActive(true);
        }
    }


    private void OnDisable()
    {
        if (target != null)
        {
            target.SetActive(false);
        }
    }

}
