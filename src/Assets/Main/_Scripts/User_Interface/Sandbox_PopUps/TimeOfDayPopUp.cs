/*
 * Highlights the day, dusk and night buttons to match the lighting, and passes a chosen time of
 * day to the lighting manager. Codes are 1 for day, 2 for dusk and 3 for night; 4 only resets all
 * three highlights.
 */
using UnityEngine;

public class TimeOfDayPopUp : MonoBehaviour
{
    public Animator dayTimeAnimator;
    public Animator duskTimeAnimator;
    public Animator nightTimeAnimator;

    public SandboxMainScript mainScript;
    public LightingManager lightingManager;

    private void OnEnable()
    {
        // On each opening, the highlight is synced to the lighting the main script reports, which
        // may have been changed elsewhere.
        highlightChosenTimeOfDay(mainScript.getLighting());
    }

    /// <param name="timeOfDay">1 = Day, 2 = dusk, 3 = Night, 4 = none highlighted</param>
    public void setTimeOfDay(int timeOfDay)
    {
        // The lighting is set first, then the buttons are highlighted; both get the same code.
        lightingManager.set(timeOfDay);

        highlightChosenTimeOfDay(timeOfDay);
    }

    private void highlightChosenTimeOfDay(int timeOfDay)
    {
        // Each branch resets the other two buttons to ButtonInit and plays ButtonSelected on the
        // chosen one; codes outside 1 to 4 leave the animations as they were.
        if (timeOfDay == 1)
        {
            duskTimeAnimator.Play("ButtonInit");
            nightTimeAnimator.Play("ButtonInit");
            dayTimeAnimator.Play("ButtonSelected");
        }
        else if (timeOfDay == 2)
        {
            dayTimeAnimator.Play("ButtonInit");
            nightTimeAnimator.Play("ButtonInit");
            duskTimeAnimator.Play("ButtonSelected");
        }
        else if (timeOfDay == 3)
        {
            dayTimeAnimator.Play("ButtonInit");
            duskTimeAnimator.Play("ButtonInit");
            nightTimeAnimator.Play("ButtonSelected");
        }
        else if(timeOfDay == 4)
        {
            dayTimeAnimator.Play("ButtonInit");
            duskTimeAnimator.Play("ButtonInit");
            nightTimeAnimator.Play("ButtonInit");
        }
    }
}
