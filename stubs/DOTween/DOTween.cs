// Stand-in for DG.Tweening.DOTween: makes sequences and runs every playing tween once a frame from
// Engine.FrameHooks (subscribed when a tween starts; after Engine.Reset the tweens of the old run are dropped).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> playing = new List<Tween>();
        static int generation = -1;

        public static Sequence Sequence() { return Play(new Sequence()); }

        internal static T Play<T>(T t) where T : Tween
        {
            if (generation != Engine.Generation)
            {
                playing.Clear();
                Engine.FrameHooks += Update;
                generation = Engine.Generation;
            }
            playing.Add(t);
            return t;
        }

        internal static void Detach(Tween t) { playing.Remove(t); }

        static void Update()
        {
            foreach (Tween t in playing.ToArray())
            {
                if (t.madeAt == Time.frameCount) continue;
                if (!t.Alive) { playing.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                if (t.elapsed >= t.Duration - Tween.Eps) { playing.Remove(t); t.Finish(); }
                else t.Goto(t.elapsed);
            }
        }
    }
}
