// Stand-in for the Unity engine (coroutines and what they can wait for): not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool stopped, done;
        internal object waitFor;
        internal int waitFrame;
        internal double waitUntilTime;
        internal bool Finished { get { return stopped || done; } }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    // A scene load started with SceneManager.LoadSceneAsync; done once the scene is switched.
    public class AsyncOperation : YieldInstruction
    {
        internal bool finished;
        public float progress { get { return finished ? 1f : 0f; } }
    }
}
