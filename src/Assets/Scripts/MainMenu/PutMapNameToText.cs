/*
 * Shows the current sandbox map's name in a UI text whenever enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PutMapNameToText : MonoBehaviour
{

    public SandboxMainScript mainScript;
    public Text text;

    private void OnEnable()
    {
        text.text = this.mainScript.getSandBoxMap().mapName;
    }
}
