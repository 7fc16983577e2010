/*
 * Shows one unit's lock state in a toggle and writes changes back. On enable the toggle is on for
 * an unlocked index and off for a locked one. valueChanged locks or unlocks that same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitLockToggle : MonoBehaviour
{
    public UnitsLockManager unitsLockManager;
    public int index;
    public Toggle toggle;

    void OnEnable()
    {
        if (unitsLockManager.isUnitLocked(index))
        {
            toggle.isOn = false;
        }
        else
        {
            toggle.isOn = true;
        }
    }

    public void valueChanged()
    {
        if (toggle.isOn)
        {
            unitsLockManager.unlockUnit(index);
        }
        else
        {
            unitsLockManager.lockUnit(index);
        }
    }
}
