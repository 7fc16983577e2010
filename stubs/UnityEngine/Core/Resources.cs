// Stand-in for the Unity engine (Resources): not the engine. There are no asset files: the scene's part
// registers its prefabs under their paths; any other path loads nothing (null).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Serves 'asset' for 'path'. A GameObject given here becomes a prefab: it leaves the scene, its scripts
        // stop running, Find* no longer sees it, and scene loads don't end it (Engine.Reset does).
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            GameObject go = asset as GameObject;
            if (ReferenceEquals(go, null) && asset is Component c) go = c.go;
            if (!ReferenceEquals(go, null)) Engine.MakePrefab(go);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out Object asset)) return null;
            if (asset is T found) return found;
            if (asset is GameObject go && go.GetComponent(typeof(T)) is T onPrefab) return onPrefab;
            return null;
        }

        internal static void Clear() { assets.Clear(); }
    }
}
