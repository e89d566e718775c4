// Stand-in for UnityEngine.Animation (legacy), AnimationClip, AnimationState and AnimationEvent: records what was played;
// a clip plays for its length in game time (one frame where it has none; a Loop clip until stopped) and sends its events
// to the object with SendMessage when they are reached. Nothing is posed: Sample does nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>A call the clip makes at a time: functionName is sent to the object, with a parameter if one is set.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;

        internal object Parameter()
        {
            if (objectReferenceParameter != null) return objectReferenceParameter;
            if (stringParameter != null) return stringParameter;
            if (intParameter != 0) return intParameter;
            if (floatParameter != 0f) return floatParameter;
            return null;
        }
    }

    /// <summary>A clip as the scene code sets it up: name, length in seconds, wrap mode and events.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public AnimationEvent[] events = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { events = events.Concat(new[] { evt }).ToArray(); }
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        internal float t;
        [NonSerialized] internal float eventsFrom = -1f; // events after this time are still to be sent

        public float time { get { return t; } set { t = value; eventsFrom = value; } }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play() and on enable when playAutomatically.</summary>
        public AnimationClip clip;
        public bool playAutomatically = true;
        /// <summary>The names of the clips played, in order.</summary>
        public readonly List<string> played = new List<string>();
        List<AnimationState> states = new List<AnimationState>();
        [NonSerialized] AnimationState playing;
        [NonSerialized] int startFrame;

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }
        public AnimationClip GetClip(string name) { return State(name)?.clip; }
        public AnimationState this[string name] { get { return State(name); } }

        AnimationState State(string name)
        {
            AnimationState s = states.Find(x => x.name == name);
            if (s == null && clip != null && clip.name == name) AddClip(clip, name);
            return s ?? states.Find(x => x.name == name);
        }

        public bool isPlaying { get { return playing != null; } }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            played.Add(animation);
            if (playing == s) return true; // already playing: goes on without rewinding, as Unity's does
            Stop();
            s.t = 0f;
            s.eventsFrom = -1f;
            playing = s;
            startFrame = Time.frameCount;
            Engine.FrameHooks -= Tick;
            Engine.FrameHooks += Tick;
            return true;
        }

        /// <summary>Stops all clips and rewinds them.</summary>
        public void Stop()
        {
            playing = null;
            foreach (AnimationState s in states) s.time = 0f;
        }

        public void Sample() { }

        void OnEnable() { if (playAutomatically && clip != null && playing == null) Play(); }
        void OnDisable() { if (!gameObject.activeInHierarchy) Stop(); }

        // Once a frame while a clip plays: advances it by the frame's time (not on the frame it started), sends the events reached.
        void Tick()
        {
            if (destroyed || playing == null) { Engine.FrameHooks -= Tick; return; }
            if (!isActiveAndEnabled || startFrame == Time.frameCount) return;
            AnimationState s = playing;
            float len = s.length, to = s.t + Time.deltaTime * s.speed;
            if (s.clip != null && s.clip.wrapMode == WrapMode.Loop && len > 0f)
            {
                for (; to >= len && playing == s; to -= len) { SendEvents(s, len); s.eventsFrom = -1f; }
                s.t = to;
                SendEvents(s, to);
            }
            else if (to >= len - 1e-4f)
            {
                SendEvents(s, len);
                if (playing == s) { playing = null; s.time = 0f; }
            }
            else
            {
                s.t = to;
                SendEvents(s, to);
            }
        }

        void SendEvents(AnimationState s, float upTo)
        {
            if (s.clip == null) return;
            var due = s.clip.events.Where(e => e.time > s.eventsFrom && e.time <= upTo).OrderBy(e => e.time).ToList();
            s.eventsFrom = upTo;
            foreach (AnimationEvent e in due)
            {
                if (destroyed) return;
                try { gameObject.SendMessage(e.functionName, e.Parameter(), SendMessageOptions.RequireReceiver); }
                catch (Exception ex)
                {
                    // Logged as Unity does and kept with the engine's errors; the other events and hooks go on.
                    Exception inner = ex is System.Reflection.TargetInvocationException tie ? tie.InnerException : ex;
                    Engine.Errors.Add(inner);
                    Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
                }
            }
        }
    }
}
