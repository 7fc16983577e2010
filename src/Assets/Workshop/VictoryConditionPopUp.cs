/*
 * Edits the sandbox's victory settings, all stored in mainScript: which win condition is
 * highlighted, and optional time limits for winning or losing. OnEnable loads the stored values
 * into the toggles and fields. The toggle handlers switch a limit on with a default of 1000, or
 * off with 1000000. The change handlers push typed values back to mainScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class VictoryConditionPopUp : MonoBehaviour
{
    public Animator deathMatchAnimator;
    public Animator captureTheFlagAnimator;
    public SandboxMainScript mainScript;
    public InputField timeToVictoryField;
    public InputField timeToDefeatField;
    public Toggle timeToVictoryToggle;
    public Toggle timeToDefeatToggle;

    void OnEnable()
    {
        this.highlightTheVictoryCondition();
        int winAfterTime = mainScript.getWinAfterTime();
        int loseAfterTime = mainScript.getLoseAfterTime();
        // Any stored time of 100000 or more counts as no limit. The off value 1000000 written by
        // the toggle handlers falls in that range, so a limit that was switched off reads back as
        // off here, while a stored 1000 shows the toggle on with "1000".
        if (winAfterTime < 100000)
        {
            this.timeToVictoryToggle.isOn = true;
            this.timeToVictoryField.text = ""+winAfterTime;
            this.timeToVictoryField.gameObject.SetActive(true);
        }
        else
        {
            this.timeToVictoryToggle.isOn = false;
            this.timeToVictoryField.text = "1000000";
            this.timeToVictoryField.gameObject.SetActive(false);
        }

        if(loseAfterTime < 100000)
        {
            this.timeToDefeatToggle.isOn = true;
            this.timeToDefeatField.text = ""+loseAfterTime;
            this.timeToDefeatField.gameObject.SetActive(true);
        }
        else
        {
            this.timeToDefeatToggle.isOn = false;
            this.timeToDefeatField.text = "1000000";
            this.timeToDefeatField.gameObject.SetActive(false);
        }
        mainScript.setWinAfterTime(winAfterTime);
        mainScript.setLoseAfterTime(loseAfterTime);
    }

    /// <summary>
    /// Turning this limit on also switches the defeat toggle off, so these handlers leave at most
    /// one of the two limits on.
    /// </summary>
    public void toggleTimeToVictory()
    {
        if(timeToVictoryToggle.isOn)
        {
            mainScript.setWinAfterTime(1000);
            this.timeToVictoryField.text = "1000";
            this.timeToVictoryField.gameObject.SetActive(true);

            this.timeToDefeatToggle.isOn = false;
        }
        else
        {
            mainScript.setWinAfterTime(1000000);
            this.timeToVictoryField.text = "1000000";
            this.timeToVictoryField.gameObject.SetActive(false);
        }
    }

    public void toggleTimeToDefeat()
    {
        if (timeToDefeatToggle.isOn)
        {
            mainScript.setLoseAfterTime(1000);
            this.timeToDefeatField.text = "1000";
            this.timeToDefeatField.gameObject.SetActive(true);

            this.timeToVictoryToggle.isOn = false;
        }
        else
        {
            mainScript.setLoseAfterTime(1000000);
            this.timeToDefeatField.text = "1000000";
            this.timeToDefeatField.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Empty text or a number below 1 is replaced by "1" before storing, so "0" or "-5" becomes a
    /// limit of 1. Text that is not an integer makes int.Parse throw.
    /// </summary>
    public void changeTimeToVictory()
    {
        if (timeToVictoryToggle.isOn)
        {
            if (timeToVictoryField.text.Length == 0 || int.Parse(timeToVictoryField.text) < 1)
            {
                timeToVictoryField.text = "1";
            }

            mainScript.setWinAfterTime(int.Parse(timeToVictoryField.text));
        }
    }

    public void changeTimeToDefeat()
    {
        if (timeToDefeatToggle.isOn)
        {
            if (timeToDefeatField.text.Length == 0 || int.Parse(timeToDefeatField.text) < 1)
            {
                timeToDefeatField.text = "1";
            }

            mainScript.setLoseAfterTime(int.Parse(timeToDefeatField.text));
        }
    }

    public void setVictoryCondition(int winCondition)
    {
        mainScript.setWinCondition(winCondition);
        
        this.highlightTheVictoryCondition();
    }

    /// <summary>
    /// Win condition 1 plays the selected state on the death match button and 2 on the capture the
    /// flag button. Any other value leaves both animators as they were.
    /// </summary>
    private void highlightTheVictoryCondition()
    {
        if (mainScript.getWinCondition() == 1)
        {
            captureTheFlagAnimator.Play("ButtonInit");
            deathMatchAnimator.Play("ButtonSelected");
        }
        else if (mainScript.getWinCondition() == 2)
        {
            deathMatchAnimator.Play("ButtonInit");
            captureTheFlagAnimator.Play("ButtonSelected");
        }
    }
}
