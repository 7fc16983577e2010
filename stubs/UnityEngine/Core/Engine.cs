// Stand-in for the Unity engine's player loop (not a Unity type): the frame loop that drives the scripts' lifecycle.
// Used by the start program and the tests:
//   Engine.Reset()            ends every object at once without running any script (also DontDestroyOnLoad ones and
//                             prefabs), clears the scene (active scene ""), Time (back to zero), Input, the Resources
//                             registry, Application's quit flag and opened URL, Screen and Cursor, drops the handlers
//                             of SceneManager.sceneLoaded and Debug.logged, and reads PlayerPrefs again from the
//                             current Application.persistentDataPath. Tests call it first.
//   Engine.Step()             runs one frame: pending Start calls, the fixed steps due (FixedUpdate, then coroutines
//                             waiting for WaitForFixedUpdate), Update, Invoke calls due, coroutines (null,
//                             WaitForSeconds, WaitUntil, a nested coroutine, an AsyncOperation), the Start calls of
//                             behaviours created meanwhile, LateUpdate,
//                             coroutines waiting for WaitForEndOfFrame, the Destroy calls due, then a scene load
//                             asked for during the frame.
//   Engine.frameDeltaTime     real seconds per frame (default 1/60); game time advances by it times Time.timeScale.
//   Engine.Run(frames)        Step() that many times, stopping early once Application.Quit() has been called.
//   Engine.RunSeconds(s)      Run() for s seconds of frames (s / frameDeltaTime frames, rounded up).
// Scene objects come from SceneManager.sceneLoaded handlers; prefabs from Resources.Register.
// An exception thrown by a script's message, coroutine or Invoke is logged (Debug.LogException) and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameDeltaTime = 1f / 60f;
        static bool inFrame;

        const int MaxFixedStepsPerFrame = 1000;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public bool over;
        }

        sealed class TimedDestroy
        {
            public Object target;
            public double due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<TimedDestroy> timedDestroys = new List<TimedDestroy>();
        static readonly List<AsyncOperation> pendingSceneOps = new List<AsyncOperation>();
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            fixedUpdaters.Clear(); updaters.Clear(); lateUpdaters.Clear(); pendingStart.Clear();
            coroutines.Clear(); invocations.Clear(); destroyQueue.Clear(); timedDestroys.Clear();
            pendingSceneOps.Clear();
            pendingScene = null;
            inFrame = false;
            frameDeltaTime = 1f / 60f;
            SceneManager.activeScene = "";
            SceneManager.ClearHandlers();
            Debug.ClearHandlers();
            Time.Reset();
            Input.Reset();
            Resources.Clear();
            Application.Reset();
            Screen.Reset();
            Cursor.Reset();
            PlayerPrefs.Load(true);
        }

        public static void Step()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step() called during a frame.");
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = frameDeltaTime;
                Time.frameDelta = frameDeltaTime * Time.timeScale;
                Time.frameTime += Time.frameDelta;
                RunStarts();
                RunFixedSteps();
                RunStarts();
                RunUpdates(updaters, 1);
                RunInvocations();
                ResumeCoroutines(Phase.AfterUpdate);
                RunStarts();
                RunUpdates(lateUpdaters, 2);
                ResumeCoroutines(Phase.EndOfFrame);
                RunDestroys();
                Input.EndFrame();
            }
            finally
            {
                inFrame = false;
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                SwitchScene(scene);
            }
            Compact();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !Application.quitCalled; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            Run((int)Math.Ceiling(seconds / frameDeltaTime - 1e-6));
        }

        // ---- objects and components

        internal static void RegisterObject(GameObject go) { objects.Add(go); }

        internal static void AttachTransform(GameObject go, Transform t)
        {
            t.go = go;
            go.tr = t;
            go.components.Insert(0, t);
        }

        // AddComponent of a Transform type (RectTransform): it takes the place of the object's transform.
        internal static Transform ReplaceTransform(GameObject go, Transform t)
        {
            Transform old = go.tr;
            if (old.GetType() == t.GetType()) return old;
            t.go = go;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentTransform = old.parentTransform;
            if (!ReferenceEquals(old.parentTransform, null))
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children) { child.parentTransform = t; t.children.Add(child); }
            old.children.Clear();
            old.parentTransform = null;
            old.destroyed = true;
            go.components[0] = t;
            go.tr = t;
            return t;
        }

        internal static void AttachComponent(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (!(c is MonoBehaviour b)) return;
            Type type = b.GetType();
            MethodInfo m;
            if ((m = Find(type, "FixedUpdate")) != null) { b.fixedUpdateCall = MakeCall(b, m); fixedUpdaters.Add(b); }
            if ((m = Find(type, "Update")) != null) { b.updateCall = MakeCall(b, m); updaters.Add(b); }
            if ((m = Find(type, "LateUpdate")) != null) { b.lateUpdateCall = MakeCall(b, m); lateUpdaters.Add(b); }
        }

        internal static void MakePrefab(GameObject go)
        {
            if (!ReferenceEquals(go.tr.parentTransform, null)) go.tr.SetParent(null, true);
            go.isAsset = true;
            RefreshTree(go);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.tr, list);
            return list;
        }

        static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform c in t.children) AddSubtree(c, list);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }

        internal static IEnumerable<Object> SceneObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        // ---- lifecycle messages

        // Brings one script in line with its object's state: Awake when first active, OnEnable / OnDisable when
        // "active and enabled" changes; coroutines end when the object goes inactive.
        internal static void Refresh(MonoBehaviour b)
        {
            GameObject go = b.go;
            if (b.destroyed || b.dying || ReferenceEquals(go, null) || go.dying || go.destroyed) return;
            bool active = go.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
                if (b.destroyed || b.dying || go.dying) return;
                active = go.activeInHierarchy;
            }
            bool should = active && b.isEnabled;
            if (should && !b.live)
            {
                b.live = true;
                if (!b.started) pendingStart.Add(b);
                Message(b, "OnEnable");
            }
            else if (!should && b.live)
            {
                b.live = false;
                Message(b, "OnDisable");
            }
            if (!go.activeInHierarchy) StopCoroutines(b);
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b) Refresh(b);
        }

        static void RunStarts()
        {
            for (int guard = 0; pendingStart.Count > 0 && guard < 100; guard++)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour b in list)
                {
                    if (b.started || !b.live || b.destroyed || b.dying) continue;
                    b.started = true;
                    Message(b, "Start");
                }
            }
        }

        static void RunFixedSteps()
        {
            float step = Time.fixedDeltaTime;
            if (step <= 0f) return;
            int count = 0;
            while (Time.fixedTimeNow + step <= Time.frameTime + 1e-9)
            {
                // After 1000 fixed steps in one frame, the fixed clock is set to the frame's time
                // and the steps still due are dropped. Unity does not count steps this way: it
                // bounds the catch-up with Time.maximumDeltaTime, which caps how much game time a
                // single frame can add.
                if (++count > MaxFixedStepsPerFrame) { Time.fixedTimeNow = Time.frameTime; break; }
                Time.fixedTimeNow += step;
                Time.inFixedStep = true;
                try
                {
                    RunStarts();
                    RunUpdates(fixedUpdaters, 0);
                    ResumeCoroutines(Phase.Fixed);
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
        }

        static void RunUpdates(List<MonoBehaviour> list, int which)
        {
            int n = list.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = list[i];
                if (!b.live || !b.started || b.destroyed || b.dying) continue;
                Action call = which == 0 ? b.fixedUpdateCall : which == 1 ? b.updateCall : b.lateUpdateCall;
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // The most derived parameterless method of that name, whatever its access.
        static MethodInfo Find(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
                if (found != null && !found.IsGenericMethodDefinition) break;
                found = null;
            }
            methodCache[(type, name)] = found;
            return found;
        }

        static Action MakeCall(MonoBehaviour b, MethodInfo m)
        {
            if (m.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
            return () => m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static object Call(MonoBehaviour b, MethodInfo m)
        {
            try { return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // A lifecycle message; one that returns an IEnumerator (IEnumerator Start()) runs as a coroutine.
        static void Message(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            // Here any lifecycle message that returns an IEnumerator runs as a coroutine, Awake
            // and OnEnable included. Unity runs Start this way but does not run Awake as a
            // coroutine.
            if (m != null && Call(b, m) is IEnumerator routine) StartCoroutine(b, routine);
        }

        internal static object CallByName(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m != null) return Call(b, m);
            Debug.LogError("Trying to call method " + b.GetType().Name + "." + name + ", which does not exist.");
            return null;
        }

        // ---- coroutines

        enum Phase { Fixed, AfterUpdate, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (ReferenceEquals(owner.go, null) || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.stack.Push(routine);
            coroutines.Add(c);
            if (owner.routines == null) owner.routines = new List<Coroutine>();
            owner.routines.RemoveAll(r => r.Finished);
            owner.routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner.routines == null) return;
            foreach (Coroutine c in owner.routines) c.stopped = true;
            owner.routines.Clear();
        }

        static void Advance(Coroutine c)
        {
            while (!c.Finished)
            {
                if (c.stack.Count == 0) { c.done = true; ResumeWaitersOf(c); return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.Finished) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.waitUntilTime = Time.now + w.seconds;
                return;
            }
        }

        // A coroutine waiting on one that has just ended goes on at once.
        static void ResumeWaitersOf(Coroutine ended)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.waitFor, ended) && !c.Finished) { c.waitFor = null; Advance(c); }
        }

        static void ResumeCoroutines(Phase phase)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = coroutines[i];
                if (c.Finished) continue;
                MonoBehaviour o = c.owner;
                if (o.destroyed || o.dying || !o.go.activeInHierarchy) { c.stopped = true; continue; }
                if (Ready(c, phase)) Advance(c);
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.waitFor;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.AfterUpdate) return false;
            if (w is WaitForSeconds) return Time.frameCount > c.waitFrame && Time.now + 1e-6 >= c.waitUntilTime;
            if (w is Coroutine nested) return nested.Finished;
            if (w is AsyncOperation op) return op.finished;
            if (w is WaitUntil u)
            {
                try { return u.predicate(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return false; }
            }
            return Time.frameCount > c.waitFrame;
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            Invocation inv = new Invocation();
            inv.target = target;
            inv.method = method;
            inv.due = Time.now + delay;
            invocations.Add(inv);
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            foreach (Invocation inv in invocations)
                if (ReferenceEquals(inv.target, target) && (method == null || inv.method == method)) inv.over = true;
        }

        static void RunInvocations()
        {
            int n = invocations.Count;
            for (int i = 0; i < n; i++)
            {
                Invocation inv = invocations[i];
                if (inv.over || inv.due > Time.now + 1e-6) continue;
                inv.over = true;
                if (!inv.target.destroyed && !inv.target.dying) CallByName(inv.target, inv.method);
            }
        }

        // ---- destruction

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay <= 0f) { destroyQueue.Add(obj); return; }
            TimedDestroy d = new TimedDestroy();
            d.target = obj;
            d.due = Time.now + delay;
            timedDestroys.Add(d);
        }

        static void RunDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (timedDestroys[i].due > Time.now + 1e-6) continue;
                destroyQueue.Add(timedDestroys[i].target);
                timedDestroys.RemoveAt(i);
            }
            for (int guard = 0; destroyQueue.Count > 0 && guard < 100; guard++)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.dying) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) Debug.LogError("Can't destroy the Transform of '" + t.name + "'; destroy its GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree) go.dying = true;
            foreach (GameObject go in tree)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.live) { b.live = false; Message(b, "OnDisable"); }
            foreach (GameObject go in tree)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed) Message(b, "OnDestroy");
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b) { StopCoroutines(b); CancelInvokes(b, null); }
                }
                go.destroyed = true;
            }
            Transform p = root.tr.parentTransform;
            if (!ReferenceEquals(p, null)) p.children.Remove(root.tr);
            root.tr.parentTransform = null;
        }

        static void DestroyComponent(Component c)
        {
            c.dying = true;
            if (c is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Message(b, "OnDisable"); }
                if (b.awoken) Message(b, "OnDestroy");
                StopCoroutines(b);
                CancelInvokes(b, null);
            }
            if (!ReferenceEquals(c.go, null)) c.go.components.Remove(c);
            c.destroyed = true;
        }

        // ---- scenes

        internal static void RequestSceneLoad(string sceneName, AsyncOperation op)
        {
            if (inFrame)
            {
                pendingScene = sceneName;
                if (op != null) pendingSceneOps.Add(op);
                return;
            }
            SwitchScene(sceneName);
            if (op != null) op.finished = true;
        }

        static void SwitchScene(string sceneName)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.tr.parentTransform, null) && !go.isAsset && !go.dontDestroyOnLoad) DestroyNow(go);
            SceneManager.activeScene = sceneName;
            Time.levelLoadTime = Time.frameTime;
            // Every async load asked for during the frame is marked finished as soon as the scene
            // is switched, so its progress goes straight from 0 to 1. In Unity an async load
            // spreads over several frames, its progress climbs in between, and
            // allowSceneActivation can hold back the switch.
            foreach (AsyncOperation op in pendingSceneOps) op.finished = true;
            pendingSceneOps.Clear();
            SceneManager.RaiseSceneLoaded(sceneName);
        }

        static void Compact()
        {
            objects.RemoveAll(go => go.destroyed);
            fixedUpdaters.RemoveAll(b => b.destroyed);
            updaters.RemoveAll(b => b.destroyed);
            lateUpdaters.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.Finished);
            invocations.RemoveAll(inv => inv.over);
        }
    }
}
