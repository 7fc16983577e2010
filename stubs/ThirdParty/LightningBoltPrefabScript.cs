// Stand-in for the Thunder and Lightning asset (DigitalRuby.ThunderAndLightning): not the asset; it draws no bolt.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltPrefabScript : MonoBehaviour
    {
        public float GlowWidthMultiplier = 1f;

        public void Trigger() { }
    }
}
