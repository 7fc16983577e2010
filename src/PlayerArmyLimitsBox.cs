/*
 * Displays the player's cost and unit-count limits in a box that starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerArmyLimitsBox : MonoBehaviour {
    public GameObject limitsBox;
    public Text       costLimitText;
    public Text       countLimitText;

    void Start() {
        limitsBox.SetActive(false);
    }

    public void updateLimits(int costLimit, int countLimit) {
        costLimitText.text  = "" + costLimit;
        countLimitText.text = "" + countLimit;
        // Either limit below 10000000 shows the box: cost 5000 with count 10000000 shows it, while
        // both at 10000000 or more hide it.
        if (costLimit < 10000000 ||
                countLimit < 10000000) {
            limitsBox.SetActive(true);
        } else {
            limitsBox.SetActive(false);
        }
    }

}
