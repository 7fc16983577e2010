/*
 * Holds a bullet count typed into a UI field, which starts at "50". validateBulletCount rewrites
 * empty, non-integer or negative text to "0", and getBulletCount parses the field with int.Parse.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsPropsBox : MonoBehaviour
{
    public InputField bulletCountInput;


    void Start()
    {
        this.bulletCountInput.text = "50";
    }


    public int getBulletCount()
    {
        return int.Parse(bulletCountInput.text);
    }

    public void validateBulletCount()
    {
        if (bulletCountInput.text.Length == 0)
        {
            bulletCountInput.text = "0";
            return;
        }
        int value;
        if (!int.TryParse(bulletCountInput.text, out value) || value < 0)
        {
            bulletCountInput.text = "0";
        }
    }
}
