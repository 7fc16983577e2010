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

    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPingAtCam.playClickSound();

        if (strengthInput.text.Length > 0)
        {
            mainScript.setWindStrength(float.Parse(strengthInput.text));
        }

        if (turbublenceInput.text.Length > 0)
        {
            mainScript.setWindTurbulence(float.Parse(turbublenceInput.text));
        }

        if (pulseInput.text.Length > 0)
        {
            mainScript.setWindPulse(float.Parse(pulseInput.text));
        }

        if (pulseFrequencyInput.text.Length > 0)
        {
            mainScript.setWindPulseFrequency(float.Parse(pulseFrequencyInput.text));
        }

        updateWindEffect();
        popUp.SetActive(false);
        
    }

    public void updateWindEffect()
    {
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
