/*
 * Keeps target's active state opposite to this component's: enabling this hides target, and
 * disabling this shows it.
 */
using UnityEngine;

public class DisableOnEnableAndViceVersa : MonoBehaviour
{
    public GameObject target;

    private void OnEnable()
    {
        target.SetActive(false);
    }

    private void OnDisable()
    {
        target.SetActive(true);
    }
}
