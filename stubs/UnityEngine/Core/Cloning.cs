// Stand-in for the Unity engine (what Object.Instantiate does): not the engine.
// A GameObject is copied with its whole hierarchy and components. As the engine does with serialized data, a script's
// fields are copied when they are public or [SerializeField] (not static, readonly or [NonSerialized]): values,
// arrays and List<T> (copied element by element), [Serializable] classes and structs (copied field by field), and
// references to engine objects, which are pointed at the copy when they lie inside the copied hierarchy and kept
// otherwise. Other fields keep the value the script's constructor gives them. The stand-in's own components copy
// all their fields the same way. Event listeners that are methods of engine objects are copied (pointed at the copy
// like references); other delegates are not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the Serializable / NonSerialized flags are what the engine reads
namespace UnityEngine
{
    internal static class Cloning
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;
        static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation, bool atOriginal) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component comp) source = comp.go;
            if (ReferenceEquals(source, null))
            {
                Object copy = (Object)Create(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(source, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            Transform rt = root.tr;
            if (!ReferenceEquals(parent, null)) { rt.parentTransform = parent; parent.children.Add(rt); }
            if (placed) { rt.position = position; rt.rotation = rotation; }
            else if (atOriginal) { rt.localPosition = source.tr.position; rt.localRotation = source.tr.rotation; }
            Engine.RefreshTree(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(true);
            go.name = src.name;
            go.active = src.active;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            map[src] = go;
            Transform t = (Transform)Activator.CreateInstance(src.tr.GetType(), true);
            t.localPosition = src.tr.localPosition;
            t.localRotation = src.tr.localRotation;
            t.localScale = src.tr.localScale;
            Engine.AttachTransform(go, t);
            Engine.RegisterObject(go);
            map[src.tr] = t;
            pairs.Add(new KeyValuePair<Component, Component>(src.tr, t));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                Engine.AttachComponent(go, copy);
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject childCopy = CopyTree(child.go, map, pairs);
                childCopy.tr.parentTransform = t;
                t.children.Add(childCopy.tr);
            }
            return go;
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object);
        }

        // Copies the fields declared below the core types (Object, Component, Behaviour, MonoBehaviour, Transform).
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType) CopyDeclaredFields(t, src, dst, map, 0);
        }

        static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<object, object> map, int depth)
        {
            bool all = t.Assembly == EngineAssembly;
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsLiteral) continue;
                if (!all && (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                if (TryCopy(f.GetValue(src), map, all, depth, out object value)) f.SetValue(dst, value);
            }
        }

        static bool TryCopy(object value, Dictionary<object, object> map, bool all, int depth, out object result)
        {
            result = value;
            if (value == null) return true;
            if (value is Object o) { if (map.TryGetValue(o, out object copy)) result = copy; return true; }
            if (value is Delegate d)
            {
                // A listener set as the editor sets them, a method of an engine object, calls the copy's where that object
                // lies inside the copy; others (a script's lambdas) are not copied.
                if (!(d.Target is Object owner)) return false;
                if (map.TryGetValue(owner, out object ownerCopy)) result = Delegate.CreateDelegate(d.GetType(), ownerCopy, d.Method);
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal) return true;
            if (depth >= MaxDepth) return false;
            if (value is Array array)
            {
                if (array.Rank != 1) return all;
                Type et = vt.GetElementType();
                Array copy = Array.CreateInstance(et, typeof(Delegate).IsAssignableFrom(et) ? 0 : array.Length);
                for (int i = 0; i < copy.Length; i++) if (TryCopy(array.GetValue(i), map, all, depth + 1, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)value) if (TryCopy(item, map, all, depth + 1, out object e)) copy.Add(e);
                result = copy;
                return true;
            }
            bool engineType = vt.Assembly == EngineAssembly;
            bool system = vt.Assembly == typeof(object).Assembly || (vt.Namespace != null && vt.Namespace.StartsWith("System"));
            if (all && value is IDictionary dict && system)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(vt);
                foreach (DictionaryEntry entry in dict) if (TryCopy(entry.Value, map, true, depth + 1, out object e)) copy[entry.Key] = e;
                result = copy;
                return true;
            }
            if (system) return all;
            if (!engineType && (vt.Attributes & TypeAttributes.Serializable) == 0) return false;
            if (vt.IsValueType && IsPlain(vt)) return true;
            object target = vt.IsValueType ? value : Create(vt);
            for (Type t = vt; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) CopyDeclaredFields(t, value, target, map, depth + 1);
            result = target;
            return true;
        }

        static readonly Dictionary<Type, bool> plain = new Dictionary<Type, bool>();

        // A struct made only of numbers, enums and such structs (Vector3, Color ...): copied as it is.
        static bool IsPlain(Type vt)
        {
            if (plain.TryGetValue(vt, out bool p)) return p;
            p = true;
            foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!(f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType != vt && IsPlain(f.FieldType)))) p = false;
            plain[vt] = p;
            return p;
        }

        static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
