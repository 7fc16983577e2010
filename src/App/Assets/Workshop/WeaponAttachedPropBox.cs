/*
 * Holds a damage multiplier typed into a UI field, which starts at "1". Reading parses it with the
 * invariant culture and falls back to 1 on failure, so "2.5" reads as 2.5. Validation rewrites
 * empty, unparsable or negative text to "1".
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class WeaponAttachedPropBox : MonoBehaviour
{
    public InputField damageMultiplier;


    void Start()
    {
        this.damageMultiplier.text = "1";
    }


    public float getDamageMultiplier()
    {
        float value;
        return float.TryParse(damageMultiplier.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 1f;
    }


    public void validateDamageMultiplier()
    {
        if (damageMultiplier.text.Length == 0)
        {
            damageMultiplier.text = "1";
            return;
        }
        float value;
        if (!float.TryParse(damageMultiplier.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
        {
            damageMultiplier.text = "1";
        }
    }
}
