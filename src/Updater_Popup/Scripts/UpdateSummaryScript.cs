/*
 * Shows the update popup only until its updateKey is stored in PlayerPrefs, so each key appears
 * once. On first display it waits 0.2 seconds and then fills the text in the language that
 * GameSettings reports. Each language string uses "|||" to mark line breaks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpdateSummaryScript : MonoBehaviour
{
    public string updateKey;
    public GameObject updatePopUp;
    public Text text;

    public string english;
    public string german;
    public string spanish;
    public string portuguese;
    public string french;
    public string russian;
    public string korean;
    public string japanese;
    public string chinese;
    public string italian;

    // Start is called before the first frame update
    void Start()
    {
        // it's important that we activiate update popup before translation process
        
        if (PlayerPrefs.HasKey(updateKey))
        {
            updatePopUp.SetActive(false);
        }
        else
        {
            updatePopUp.SetActive(true);
            
            // Only the key's presence is checked, so any stored value marks the popup as seen.
            PlayerPrefs.SetInt(updateKey, 0);

            // The popup is activated before this call so its text can be set once the delay ends.
            StartCoroutine(translate(0.2f));
        }
    }

    IEnumerator translate(float waitTime)
    {        
        yield return new WaitForSeconds(waitTime);

        // Codes 1 to 10 select the ten language fields in declaration order. Any other code leaves
        // the text empty.
        if (GameSettings.getLanguage () == 1)
            text.text = english.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 2)
            text.text = german.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 3)
            text.text = spanish.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 4)
            text.text = portuguese.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 5)
            text.text = french.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 6)
            text.text = russian.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 7)
            text.text = korean.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 8)
            text.text = japanese.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 9)
            text.text = chinese.Replace("|||", "\n");
        else if (GameSettings.getLanguage () == 10)
            text.text = italian.Replace("|||", "\n");
        else
            text.text = "";        
    }

   
}
