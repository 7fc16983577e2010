/*
 * Keeps up to ten linked objects in the opposite active state to this component. Enabling the
 * component deactivates each assigned object, and disabling it reactivates them. The null checks
 * skip empty slots, so any subset of the ten fields can be left unassigned.
 */
using UnityEngine;

public class DisableOnEnableAndViceVersaMany : MonoBehaviour
{
	/// <summary>
	/// Ten fixed slots set in the Inspector. To cover more objects you need a new field and a
	/// matching block in both OnEnable and OnDisable.
	/// </summary>
	public GameObject obj1, obj2, obj3, obj4, obj5, obj6, obj7, obj8, obj9, obj10;

    /// <summary>
    /// Unity calls this whenever the component becomes enabled, including at scene load if it
    /// starts enabled, so the linked objects start hidden in that case.
    /// </summary>
    void OnEnable()
    {
        if(obj1 != null)
        {
			obj1.SetActive(false);
        }
        if (obj2 != null)
        {
            obj2.SetActive(false);
        }
        if (obj3 != null)
        {
            obj3.SetActive(false);
        }
        if (obj4 != null)
        {
            obj4.SetActive(false);
        }
        if (obj5 != null)
        {
            obj5.SetActive(false);
        }
        if (obj6 != null)
        {
            obj6.SetActive(false);
        }
        if (obj7 != null)
        {
            obj7.SetActive(false);
        }
        if (obj8 != null)
        {
            obj8.SetActive(false);
        }
        if (obj9 != null)
        {
            obj9.SetActive(false);
        }
        if (obj10 != null)
        {
            obj10.SetActive(false);
        }
    }

    /// <summary>
    /// Unity also calls this when the owning object is deactivated or destroyed, so the linked
    /// objects come back on in those cases too.
    /// </summary>
    void OnDisable()
	{
		if (obj1 != null)
		{
            obj1.SetActive(true);
		}
        if (obj2 != null)
        {
            obj2.SetActive(true);
        }
        if (obj3 != null)
        {
            obj3.SetActive(true);
        }
        if (obj4 != null)
        {
            obj4.SetActive(true);
        }
        if (obj5 != null)
        {
            obj5.SetActive(true);
        }
        if (obj6 != null)
        {
            obj6.SetActive(true);
        }
        if (obj7 != null)
        {
            obj7.SetActive(true);
        }
        if (obj8 != null)
        {
            obj8.SetActive(true);
        }
        if (obj9 != null)
        {
            obj9.SetActive(true);
        }
        if (obj10 != null)
        {
            obj10.SetActive(true);
        }
    }
}
