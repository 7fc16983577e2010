/*
 * Stores a prefab index and a scale, read and written through Scale.
 */
using UnityEngine;

public class LandscapeUnit: MonoBehaviour {
    public int prefabIndex;
    float scale;

    public float Scale {get {return scale;} set {scale = value;}}
}
