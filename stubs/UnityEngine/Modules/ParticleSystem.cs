// Stand-in for the Unity engine (ParticleSystem): not the engine. No particles are made; the system holds its state.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        float mainStartLifetime = 5f;

        public bool isPlaying { get { return playing; } }
        public MainModule main { get { return new MainModule(this); } }

        // As in the engine, Play and Stop reach the systems of the children too unless told otherwise.
        public void Play() { SetPlaying(true, true); }
        public void Stop() { SetPlaying(false, true); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { SetPlaying(false, withChildren); }

        void SetPlaying(bool value, bool withChildren)
        {
            if (!withChildren) { playing = value; return; }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true)) system.playing = value;
        }

        // Like the engine's, the module is a handle that writes through to its system.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float startLifetime { get { return system.mainStartLifetime; } set { system.mainStartLifetime = value; } }
        }
    }

    public enum ParticleSystemStopBehavior { StopEmitting }
}
