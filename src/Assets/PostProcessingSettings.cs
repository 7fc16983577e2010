/*
 * Applies the saved graphics options when the scene starts, switching bloom in this object's
 * post-process volume and choosing the anti-aliasing mode on the given layer.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessingSettings : MonoBehaviour
{
    public PostProcessLayer ppLayer;

    Bloom bloomLayer;

    // Start is called before the first frame update
    void Start()
    {
        // Bloom comes from the volume profile on this same GameObject.
        GetComponent<PostProcessVolume>().profile.TryGetSettings<Bloom>(out bloomLayer);
        if (GameSettings.isBloomOn())
        {
            bloomLayer.enabled.value = true;
        }
        else
        {
            bloomLayer.enabled.value = false;
        }

        if (GameSettings.getAntiAliasing() == GameSettings.AA_FXAA)
        {
            ppLayer.antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
        }
        else
        {
            // Any setting other than FXAA selects SMAA at Low quality.
            ppLayer.antialiasingMode = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
            ppLayer.subpixelMorphologicalAntialiasing.quality = SubpixelMorphologicalAntialiasing.Quality.Low;
        }
    }
}
