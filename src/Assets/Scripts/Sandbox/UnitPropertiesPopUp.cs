/*
 * Holds the AI mode and three numeric settings that UnitPlacer applies to newly placed animals.
 * Start fills in defaults: mode 0, distance 100 and both multipliers at 1. The getters parse with
 * the invariant culture, so "1.5" is read but "1,5" is not, and float.Parse throws on text it
 * cannot read. The validate methods rewrite empty, unreadable or too-small text to a floor value,
 * leaving text they have handled readable.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UnitPropertiesPopUp : MonoBehaviour
{
    public Dropdown aiModeInput;
    public InputField detectionDistanceInput;
    public InputField hpMultiplierInput;
    public InputField attackMultiplierInput;

    void Start()
    {
        aiModeInput.value = 0;
        detectionDistanceInput.text = "100";
        hpMultiplierInput.text = "1";
        attackMultiplierInput.text = "1";
    }

    public int getAIMode()
    {
        return aiModeInput.value;
    }

    public float getDetectionDistance()
    {
        return float.Parse(detectionDistanceInput.text, CultureInfo.InvariantCulture);
    }

    public float getHPMultiplier()
    {
        return float.Parse(hpMultiplierInput.text, CultureInfo.InvariantCulture);
    }

    public float getDamageMultiplier()
    {
        return float.Parse(attackMultiplierInput.text, CultureInfo.InvariantCulture);
    }

    public void validateDetectionDistance()
    {
        // Empty text, unreadable text such as "abc", and negatives such as "-3" all become "0".
        if(detectionDistanceInput.text.Length == 0)
        {
            detectionDistanceInput.text = "0";
        }else
        {
            float value;
            // NumberStyles.Float also accepts exponents, so "1e2" passes as 100.
            if (!float.TryParse(detectionDistanceInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0f)
            {
                detectionDistanceInput.text = "0";
            }
        }
    }

    public void validateHPMultiplier()
    {
        // The multipliers have a floor of 0.01, so "0" or "0.005" becomes "0.01".
        if (hpMultiplierInput.text.Length == 0)
        {
            hpMultiplierInput.text = "0.01";
        }
        else
        {
            float value;
            if (!float.TryParse(hpMultiplierInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0.01f)
            {
                hpMultiplierInput.text = "0.01";
            }
        }
    }

    public void validateDamageMultiplier()
    {
        // The same 0.01 floor applies here as for the HP multiplier.
        if (attackMultiplierInput.text.Length == 0)
        {
            attackMultiplierInput.text = "0.01";
        }
        else
        {
            float value;
            if (!float.TryParse(attackMultiplierInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0.01f)
            {
                attackMultiplierInput.text = "0.01";
            }
        }
    }
}
