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
        return float.Parse(detectionDistanceInput.text);
    }

    public float getHPMultiplier()
    {
        return float.Parse(hpMultiplierInput.text);
    }

    public float getDamageMultiplier()
    {
        return float.Parse(attackMultiplierInput.text);
    }

    public void validateDetectionDistance()
    {
        if(detectionDistanceInput.text.Length == 0)
        {
            detectionDistanceInput.text = "0";
        }else
        {
            if(float.Parse(detectionDistanceInput.text) < 0f)
            {
                detectionDistanceInput.text = "0";
            }
        }
    }

    public void validateHPMultiplier()
    {
        if (hpMultiplierInput.text.Length == 0)
        {
            hpMultiplierInput.text = "0";
        }
        else
        {
            if (float.Parse(hpMultiplierInput.text) < 0.01f)
            {
                hpMultiplierInput.text = "0.01";
            }
        }
    }

    public void validateDamageMultiplier()
    {
        if (attackMultiplierInput.text.Length == 0)
        {
            attackMultiplierInput.text = "0";
        }
        else
        {
            if (float.Parse(attackMultiplierInput.text) < 0.01f)
            {
                attackMultiplierInput.text = "0.01";
            }
        }
    }
}
