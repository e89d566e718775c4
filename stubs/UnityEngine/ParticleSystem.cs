// Stand-in for UnityEngine.ParticleSystem: keeps its settings (main module: duration, start lifetime; start color); nothing is emitted.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        float durationValue = 5f, startLifetimeValue = 5f;

        public Color startColor = Color.white;
        public MainModule main { get { return new MainModule(this); } }

        /// <summary>The main module: a view on the system, as Unity's (<c>var m = ps.main; m.duration = 2f;</c>).</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
            public float startLifetimeMultiplier { get { return system.startLifetimeValue; } set { system.startLifetimeValue = value; } }
        }
    }
}
