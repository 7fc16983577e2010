/*
 * Picks one of ten inspector strings by the numeric language code from GameSettings (1 to 10, in
 * field order) and turns each "|||" into a newline. On Start, the result goes to
 * InitiateSandBoxCampaignBattle on the same object, which must exist.
 */
using UnityEngine;

public class TutorialCampaignTextSetter : MonoBehaviour
{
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

    private void Start()
    {
        GetComponent<InitiateSandBoxCampaignBattle>().setTutorialText(getText());
    }

    public string getText()
    {
        if (GameSettings.getLanguage() == 1)
        {
            // "Move|||Attack" becomes two lines: "Move" and "Attack".
            return english.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 2)
        {
            return german.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 3)
        {
            return spanish.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 4)
        {
            return portuguese.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 5)
        {
            return french.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 6)
        {
            return russian.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 7)
        {
            return korean.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 8)
        {
            return japanese.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 9)
        {
            return chinese.Replace("|||", "\n");
        }
        if (GameSettings.getLanguage() == 10)
        {
            return italian.Replace("|||", "\n");
        }
        // Any language code outside 1–10 gives an empty string.
        return "";
    }
    
}
