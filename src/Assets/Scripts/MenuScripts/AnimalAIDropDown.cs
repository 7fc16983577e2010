/*
 * Copies the animation AI dropdown's choice into the base AI dropdown whenever the animation
 * dropdown changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalAIDropDown : MonoBehaviour
{
    public Dropdown baseAIDropDown;
    public Dropdown animAIDropDown;

    public void onChange()
    {
        baseAIDropDown.value = animAIDropDown.value;
    }
}
