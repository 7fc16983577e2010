/*
 * Briefly shows the current unit scale after a scale change in UnitPlacer. The label is chosen by
 * a language code from 1 to 10, and any other code leaves the previous text in place. A warning is
 * shown while the selected prefab index is below 1000. Each call restarts a one-second timer that
 * hides the pop-up again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitScalePopUp : MonoBehaviour
{
    public Text descriptionText;
    public Text animalScalingWarningText;
    public UnitPlacer unitPlacer;

    public void show(float scale)
    {
        gameObject.SetActive(true);

        if(GameSettings.getLanguage() == 1)
        {
            descriptionText.text = "Unit scale: " + getScale(scale);
        }else if(GameSettings.getLanguage() == 2)
        {
            descriptionText.text = "Einheitenskala: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 3)
        {
            descriptionText.text = "Escala de la unidad: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 4)
        {
            descriptionText.text = "Escala unitária: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 5)
        {
            descriptionText.text = "Échelle unitaire: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 6)
        {
            descriptionText.text = "Единица измерения: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 7)
        {
            descriptionText.text = "단위 규모: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 8)
        {
            descriptionText.text = "単位スケール: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 9)
        {
            descriptionText.text = "单位规模: " + getScale(scale);
        }
        else if (GameSettings.getLanguage() == 10)
        {
            descriptionText.text = "Scala dell'unità: " + getScale(scale);
        }

        // Indices below 1000, negatives included, show the warning.
        if (unitPlacer.getPrefabIndex() < 1000)
        {
            animalScalingWarningText.gameObject.SetActive(true);
        }
        else
        {
            animalScalingWarningText.gameObject.SetActive(false);
        }

        // Stopping the previous timer means scrolling repeatedly keeps the pop-up visible until
        // one second after the last change.
        StopAllCoroutines();
        StartCoroutine(disable(1f));
    }

    string getScale(float scale)
    {
        // Rounds to one decimal place. For example, 1.26 gives 12.6, which rounds to 13, and is
        // shown as "1" + "." + "3", that is "1.3".
        float scaleInt = Mathf.RoundToInt(scale * 10);
        return Mathf.FloorToInt(scaleInt / 10).ToString()+"."+ Mathf.FloorToInt(scaleInt % 10).ToString();
    }

    IEnumerator disable(float waitTime)
    {
        // Wait time is scaled game time, so a zero time scale keeps the pop-up open.
        yield return new WaitForSeconds(waitTime);
        gameObject.SetActive(false);
    }
}
