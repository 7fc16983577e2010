/*
 * Edits the sandbox wind settings in a pop-up. On enable, the four fields show the current values
 * from SandboxMainScript. A pointer press on this element stores every field that parses as a
 * float, copies the values onto the WindZone and closes the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WindEffectPopUp : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public SandboxMainScript mainScript;
    public WindZone windZone;
    public InputField strengthInput;
    public InputField turbublenceInput;
    public InputField pulseInput;
    public InputField pulseFrequencyInput;
    public GameObject popUp;

    public void OnEnable()
    {
        strengthInput.text = "" + mainScript.getWindStrength();
        turbublenceInput.text = "" + mainScript.getWindTurbulence();
        pulseInput.text = "" + mainScript.getWindPulse();
        pulseFrequencyInput.text = "" + mainScript.getWindPulseFrequency();
    }

    /// <summary>
    /// A field that fails to parse keeps its previous setting; each of the other fields is applied
    /// on its own.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPingAtCam.playClickSound();

        float value;
        // float.TryParse and the string concatenation in OnEnable both use the current culture, so
        // the decimal separator follows the system settings.
        if (float.TryParse(strengthInput.text, out value))
        {
            mainScript.setWindStrength(value);
        }

        if (float.TryParse(turbublenceInput.text, out value))
        {
            mainScript.setWindTurbulence(value);
        }

        if (float.TryParse(pulseInput.text, out value))
        {
            mainScript.setWindPulse(value);
        }

        if (float.TryParse(pulseFrequencyInput.text, out value))
        {
            mainScript.setWindPulseFrequency(value);
        }

        updateWindEffect();
        popUp.SetActive(false);
        
    }

    public void updateWindEffect()
    {
        // A strength of 0 or below turns off the wind zone's object entirely; the other values are
        // still copied onto it.
        if (mainScript.getWindStrength() > 0)
        {
            windZone.gameObject.SetActive(true);
        }
        else
        {
            windZone.gameObject.SetActive(false);
        }

        windZone.windMain = mainScript.getWindStrength();
        windZone.windTurbulence = mainScript.getWindTurbulence();
        windZone.windPulseMagnitude = mainScript.getWindPulse();
        windZone.windPulseFrequency = mainScript.getWindPulseFrequency();
    }
}
