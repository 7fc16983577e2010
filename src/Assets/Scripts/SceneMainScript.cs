/*
 * Raises the application's target frame rate to 300 when the scene starts.
 */
using UnityEngine;

public class SceneMainScript : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 300;
    }
}
