using UnityEngine;
using UnityEngine.UI;

public class UnitCreatorPropsBox : MonoBehaviour
{
    public InputField damageMultiplier;

    void Start()
    {
        damageMultiplier.text = "1";
    }

    public float getDamageMultiplier()
    {
        return float.Parse(damageMultiplier.text);
    }

    public void validateDamageMultiplier()
    {
        if (damageMultiplier.text.Length == 0)
        {
            damageMultiplier.text = "1";
        }
        else
        {
            if (float.Parse(damageMultiplier.text) < 0)
            {
                damageMultiplier.text = "0";
            }
        }
    }
}
