/*
 * Swaps the texture of a RawImage on this object to whichever of ten assigned textures matches the
 * current language number, at Start and on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureLanguage : MonoBehaviour
{
    /// <summary>
    /// Null until Start, so the enable that comes before the first Start does nothing.
    /// </summary>
    private RawImage image;

    public Texture2D english;
    public Texture2D german;
    public Texture2D spanish;
    public Texture2D portuguese;
    public Texture2D french;
    public Texture2D russian;
    public Texture2D korean;
    public Texture2D japanese;
    public Texture2D chinese;
    public Texture2D italian;

    void Start()
    {
        image = GetComponent<RawImage>();
        setLanguage();

    }
    public void OnEnable()
    {
        setLanguage();

    }


    public void setLanguage()
    {
        // Nothing happens when the object has no RawImage.
        if (image != null)
        {
            // The order runs from 1, english, to 10, italian. A number outside that range keeps
            // the current texture, and an unassigned field sets a null texture.
            if (GameSettings.getLanguage() == 1)
            {
                image.texture = english;
            }
            else if (GameSettings.getLanguage() == 2)
            {
                image.texture = german;
            }
            else if (GameSettings.getLanguage() == 3)
            {
                image.texture = spanish;
            }
            else if (GameSettings.getLanguage() == 4)
            {
                image.texture = portuguese;
            }
            else if (GameSettings.getLanguage() == 5)
            {
                image.texture = french;
            }
            else if (GameSettings.getLanguage() == 6)
            {
                image.texture = russian;
            }
            else if (GameSettings.getLanguage() == 7)
            {
                image.texture = korean;
            }
            else if (GameSettings.getLanguage() == 8)
            {
                image.texture = japanese;
            }
            else if (GameSettings.getLanguage() == 9)
            {
                image.texture = chinese;
            }
            else if (GameSettings.getLanguage() == 10)
            {
                image.texture = italian;
            }
        }
    }
}
