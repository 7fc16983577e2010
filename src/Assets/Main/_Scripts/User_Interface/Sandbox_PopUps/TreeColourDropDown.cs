/*
 * Shows the one tree object that matches the dropdown choice: 0 green, 1 yellow, 2 red, 3 pink, 4
 * no leaves and 5 palms.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreeColourDropDown : MonoBehaviour
{
    public Dropdown dropDown;

    public GameObject green;
    public GameObject yellow;
    public GameObject red;
    public GameObject pink;
    public GameObject noLeaves;
    public GameObject palms;

    public void OnChange()
    {
        // All six are switched off first, so only one stays active after the branch below.
        green.SetActive(false);
        yellow.SetActive(false);
        red.SetActive(false);
        pink.SetActive(false);
        noLeaves.SetActive(false);
        palms.SetActive(false);
        // A value outside 0 to 5 leaves all six hidden.
        if(dropDown.value == 0)
        {
            green.SetActive(true);
        }
        else if(dropDown.value == 1)
        {
            yellow.SetActive(true);
        }
        else if (dropDown.value == 2)
        {
            red.SetActive(true);
        }
        else if (dropDown.value == 3)
        {
            pink.SetActive(true);
        }
        else if (dropDown.value == 4)
        {
            noLeaves.SetActive(true);
        }
        else if (dropDown.value == 5)
        {
            palms.SetActive(true);
        }
    }
}
