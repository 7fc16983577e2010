// Stand-in for the Unity engine (renderers and materials): not the engine. Nothing is drawn; renderers hold their materials.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];

        public Material material
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set
            {
                if (mats.Length == 0) mats = new Material[1];
                mats[0] = value;
            }
        }

        // Handed out and taken in as copies, as the engine does.
        public Material[] materials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Vector3[] resized = new Vector3[value]; System.Array.Copy(points, resized, System.Math.Min(value, points.Length)); points = resized; }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    // Shader keywords and textures only change how a material is drawn, and nothing is drawn.
    public class Material : Object
    {
        public void EnableKeyword(string keyword) { }
        public void SetTexture(string name, Texture value) { }
        public void SetTextureScale(string name, Vector2 value) { }
    }
}
