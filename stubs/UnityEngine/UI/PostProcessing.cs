// Stand-in for Unity's Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): not the package. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
    }

    public class BoolParameter : ParameterOverride<bool> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }

    public class Bloom : PostProcessEffectSettings { }
    public class ColorGrading : PostProcessEffectSettings { }

    public class PostProcessProfile : ScriptableObject
    {
        /// <summary>
        /// A new profile here holds a Bloom and a ColorGrading, so TryGetSettings finds both,
        /// whereas in the package a new profile's settings list starts empty.
        /// </summary>
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings> { new Bloom(), new ColorGrading() };

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (PostProcessEffectSettings s in settings)
            {
                if (s is T found) { outSetting = found; return true; }
            }
            outSetting = null;
            return false;
        }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }

    public class SubpixelMorphologicalAntialiasing
    {
        public enum Quality { Low }
        public Quality quality;
    }

    public class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing { None, FastApproximateAntialiasing, SubpixelMorphologicalAntialiasing }
        public Antialiasing antialiasingMode;
        public SubpixelMorphologicalAntialiasing subpixelMorphologicalAntialiasing = new SubpixelMorphologicalAntialiasing();
    }
}
