/*
 * Copies the base AI dropdown's choice into the animation AI dropdown whenever the base dropdown
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalBaseAIDropDown : MonoBehaviour
{
    public Dropdown baseAIDropDown;
    public Dropdown animAIDropDown;

    public void onChange()
    {
        animAIDropDown.value = baseAIDropDown.value;
    }
}
