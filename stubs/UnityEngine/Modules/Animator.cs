// Stand-in for the Unity engine (Animator): not the engine. It remembers the state last played (currentState) and counts
// that state's normalizedTime from the game clock, taking every state as one second long at speed 1.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string currentState { get; private set; }
        float stateStartTime;
        float stateStartNormalized;
        float animSpeed = 1f;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed
        {
            get { return animSpeed; }
            set { stateStartNormalized = normalizedTime; stateStartTime = Time.time; animSpeed = value; }
        }

        float normalizedTime { get { return currentState == null ? 0f : stateStartNormalized + (Time.time - stateStartTime) * animSpeed; } }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        // A state already playing goes on unless a normalizedTime is given.
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == currentState && float.IsNegativeInfinity(normalizedTime)) return;
            currentState = stateName;
            stateStartTime = Time.time;
            stateStartNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(currentState, normalizedTime); }

        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public float normalizedTime { get; }

        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }

        // A name matches the state's own name or its full path "Layer.State".
        public bool IsName(string name) { return state != null && (name == state || name.EndsWith("." + state)); }
    }
}
