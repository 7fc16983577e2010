/*
 * While this object is active, the map gets the underwater look: no time-of-day highlight, color
 * grading and fog. Disabling it returns to day lighting with both effects off.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class UnderwaterMap : MonoBehaviour
{
    public TimeOfDayPopUp timeOfDayPopUp;
    public PostProcessVolume volume;

    ColorGrading colorGrading;

    private void OnEnable()
    {
        // Code 4 clears all three time-of-day highlights, since none of them applies underwater.
        timeOfDayPopUp.setTimeOfDay(4);

        // TryGetSettings fills colorGrading from the volume profile each time, so the setting in
        // the current profile is the one switched.
        volume.profile.TryGetSettings(out colorGrading);
        colorGrading.enabled.value = true;

        RenderSettings.fog = true;

    }

    private void OnDisable()
    {
        timeOfDayPopUp.setTimeOfDay(1);

        volume.profile.TryGetSettings(out colorGrading);
        colorGrading.enabled.value = false;

        RenderSettings.fog = false;
    }
}
