/*
 * Shows exactly one of four rock groups, chosen by the dropdown's selected index, each time
 * OnChange is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RockTypeDropDown : MonoBehaviour {

    public Dropdown dropDown;

    public GameObject brownRocks;
    public GameObject greyRocks;
    public GameObject redRocks;
    public GameObject mossRocks;

    public void OnChange()
    {
        brownRocks.SetActive(false);
        greyRocks.SetActive(false);
        redRocks.SetActive(false);
        mossRocks.SetActive(false);

        // Index 0 to 3 maps to brown, grey, red and moss; any other index leaves all four hidden.
        if (this.dropDown.value == 0)
        {
            brownRocks.SetActive(true);
        } else if (this.dropDown.value == 1)
        {
            greyRocks.SetActive(true);
        } else if (this.dropDown.value == 2)
        {
            redRocks.SetActive(true);
        } else if (this.dropDown.value == 3)
        {
            mossRocks.SetActive(true);
        }

    }

}
