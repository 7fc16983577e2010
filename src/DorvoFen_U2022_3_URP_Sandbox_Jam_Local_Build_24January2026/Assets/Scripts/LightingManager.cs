using UnityEngine;

// Applies the map's lighting: 1 day, 2 dusk, 3 night, 4 none (underwater), then the sky boxes of the landscape pop-up.
public class LightingManager : MonoBehaviour
{
    public SandboxMainScript mainScript;
    // one light setup and one sky box per lighting number (1 = the first)
    public GameObject[] lightSetups;
    public Material[] skyboxes;

    public void set(int timeOfDay)
    {
        mainScript.setLighting(timeOfDay);
        for (int i = 0; i < lightSetups.Length; i++)
        {
            lightSetups[i].SetActive(i == timeOfDay - 1);
        }
        RenderSettings.skybox = skyboxes[timeOfDay - 1];
    }
}
