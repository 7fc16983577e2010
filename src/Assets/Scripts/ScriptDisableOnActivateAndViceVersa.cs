/*
 * Disables the referenced script while this object is active and enables it again when this object
 * is deactivated.
 */
using UnityEngine;

public class ScriptDisableOnActivateAndViceVersa : MonoBehaviour
{
    public MonoBehaviour script;

    private void OnEnable()
    {
        script.enabled = false;
    }

    private void OnDisable()
    {
        script.enabled = true;
    }
}
