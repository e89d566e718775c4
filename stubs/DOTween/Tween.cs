// Stand-in for DG.Tweening.Tween, Tweener and TweenCallback: a tween runs on game time from the frame
// after it was made, sets its value each frame (default ease OutQuad) and calls OnComplete when done.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        internal readonly int madeAt = Time.frameCount;
        internal float elapsed;
        internal bool done;
        internal TweenCallback onComplete;

        internal abstract float Duration { get; }
        internal virtual bool Alive { get { return true; } }
        /// <summary>Sets the value for this time into the tween (0 to Duration).</summary>
        internal abstract void Goto(float time);

        internal void Finish()
        {
            Goto(Duration);
            done = true;
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e)
            {
                Engine.Errors.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 to;
        readonly float duration;
        Vector3 from;
        bool started;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 to, float duration)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.to = to; this.duration = duration;
        }

        internal override float Duration { get { return duration; } }
        // A tween whose target was destroyed is killed, as DOTween's safe mode does.
        internal override bool Alive { get { return target != null; } }

        internal override void Goto(float time)
        {
            if (target == null) return;
            if (!started) { from = getter(); started = true; }
            float p = duration <= 0f ? 1f : Mathf.Clamp01(time / duration);
            setter(from + (to - from) * (p * (2f - p)));
        }
    }
}
