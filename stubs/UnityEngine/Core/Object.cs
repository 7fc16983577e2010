// Stand-in for the Unity engine (UnityEngine.Object, the base of everything the engine owns): not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = NewId();
        internal bool destroyed;
        internal bool dying;
        string objectName = "";

        public string name
        {
            // Reading or setting name on a destroyed object still works here, unlike Unity, which
            // throws MissingReferenceException.
            get { return this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : objectName; }
            set { if (this is Component c && !ReferenceEquals(c.go, null)) c.go.name = value; else objectName = value; }
        }

        internal static int NewId() { return ++nextId; }

        // Destroy waits for the end of the frame (or for the given delay in game time).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null) && !obj.destroyed) Engine.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static T Instantiate<T>(T original) where T : Object { return Cloning.Instantiate(original, null, false, default(Vector3), default(Quaternion), true); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Cloning.Instantiate(original, parent, false, default(Vector3), default(Quaternion), false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Cloning.Instantiate(original, null, true, position, rotation, false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Cloning.Instantiate(original, parent, true, position, rotation, false); }

        // Only objects of the running scenes that are active in the hierarchy are found (not prefabs, not inactive ones).
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.SceneObjects(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.SceneObjects(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c) go = c.go;
            if (ReferenceEquals(go, null)) return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }
}
