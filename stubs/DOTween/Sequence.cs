// Stand-in for DG.Tweening.Sequence: tweens appended one after another; a nested tween starts when reached.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();
        float length;

        internal Sequence() { }

        internal void Add(Tween t)
        {
            DOTween.Detach(t);
            parts.Add(new KeyValuePair<float, Tween>(length, t));
            length += t.Duration;
        }

        internal override float Duration { get { return length; } }

        /// <summary>
        /// A finished part is never set again, whereas DOTween can rewind a whole sequence.
        /// </summary>
        internal override void Goto(float time)
        {
            foreach (var part in parts.ToArray())
            {
                Tween t = part.Value;
                if (t.done || time < part.Key) continue;
                float local = Math.Min(time - part.Key, t.Duration);
                if (local >= t.Duration - Eps) t.Finish();
                else t.Goto(local);
            }
        }
    }
}
