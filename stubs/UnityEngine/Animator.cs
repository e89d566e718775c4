// Stand-in for UnityEngine.Animator and AnimatorStateInfo: no state machine; records the parameters set
// (triggers, bools, ints) and the states played; the current state's normalizedTime advances with game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float length;
        public float normalizedTime;
        /// <summary>True for the state's name, alone or after its layer ("Base Layer.Idle").</summary>
        public bool IsName(string name) { return name == this.name || name == "Base Layer." + this.name; }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>The state the controller starts in, as the scene code sets it.</summary>
        public string defaultState = "";
        /// <summary>Lengths in seconds of the controller's states; a state not given lasts one frame.</summary>
        public Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        /// <summary>The parameters set: triggers (true until reset), bools and ints.</summary>
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The states played with Play, in order.</summary>
        public readonly List<string> played = new List<string>();
        [NonSerialized] string state;
        [NonSerialized] float elapsed, since;
        float speedValue = 1f;

        public float speed
        {
            get { return speedValue; }
            set { elapsed = Elapsed(); since = Time.time; speedValue = value; }
        }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            played.Add(stateName);
            state = Strip(stateName);
            elapsed = normalizedTime * Length(state);
            since = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string name = state ?? Strip(defaultState);
            float length = Length(name);
            return new AnimatorStateInfo { name = name, length = length, normalizedTime = Elapsed() / length };
        }

        void OnEnable() { if (state == null) { elapsed = 0f; since = Time.time; } }

        static string Strip(string name) { return name != null && name.StartsWith("Base Layer.") ? name.Substring("Base Layer.".Length) : name; }
        float Elapsed() { return elapsed + (Time.time - since) * speedValue; }
        float Length(string name) { return stateLengths.TryGetValue(name ?? "", out float l) && l > 0f ? l : Engine.FrameTime; }
    }
}
