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
        return float.Parse(damageMultiplier.text);
    }


    public void validateDamageMultiplier()
    {
        if (damageMultiplier.text.Length == 0)
        {
            damageMultiplier.text = "1";
            return;
        }
        if (float.Parse(damageMultiplier.text) < 0)
        {
            damageMultiplier.text = "1";
        }
    }
}
