/*
 * Holds the unit creator's damage multiplier text field: it starts at "1", and text is read as an
 * invariant-culture float, so "1.5" parses and "1,5" does not.
 */
using System.Globalization;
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
        float value;
        // Text that cannot be parsed gives 1 here, without changing the field.
        if (float.TryParse(damageMultiplier.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return 1f;
    }

    public void validateDamageMultiplier()
    {
        // Empty or unparsable text is reset to "1", and a negative value is clamped to "0"; any
        // other value is left as typed.
        if (damageMultiplier.text.Length == 0)
        {
            damageMultiplier.text = "1";
        }
        else
        {
            float value;
            if (!float.TryParse(damageMultiplier.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                damageMultiplier.text = "1";
            }
            else if (value < 0)
            {
                damageMultiplier.text = "0";
            }
        }
    }
}
