/*
 * Drives every UnitLockToggle under this object's parent from one master toggle. The list is
 * gathered once in Start, so toggles created later are not included.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitLockToggleAll : MonoBehaviour
{
    public Toggle toggle;
    UnitLockToggle[] UnitLockToggles;

    void Start()
    {
        UnitLockToggles = transform.parent.GetComponentsInChildren<UnitLockToggle>();
    }


    void Update()
    {

    }

    public void valueChanged()
    {
        SetAllUnitLockToggle(toggle.isOn);
    }

    void SetAllUnitLockToggle(bool isOn)
    {
        foreach (UnitLockToggle uLockToggle in UnitLockToggles)
        {
            uLockToggle.toggle.isOn = isOn;
        }
    }
}
