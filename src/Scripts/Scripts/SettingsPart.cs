/*
 * Each time the settings open, returns to the gameplay page and resets SettingsArrow's shared page
 * counter to match.
 */
using UnityEngine;

public class SettingsPart : MonoBehaviour
{
    public GameObject gameplay;
    public GameObject graphics;
    public GameObject cameraPart;

   

    void OnEnable()
    {
        SettingsArrow.page = 1;
        gameplay.SetActive(true);
        graphics.SetActive(false);
        cameraPart.SetActive(false);
    }

    
}
