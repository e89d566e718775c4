// Stand-in for Spine.AnimationState and Spine.TrackEntry: plays nothing; SetAnimation records the
// animation on its track, and the track reports Complete one frame later (each frame while it loops).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Any name is accepted here, unlike Spine, which throws ArgumentException for a name
            // the skeleton data lacks.
            var entry = new TrackEntry(animationName, loop, UnityEngine.Time.frameCount);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null; }

        public void ClearTracks() { tracks.Clear(); }

        /// <summary>Called by the renderer each frame: a clip lasts one frame.</summary>
        public void Update(float delta)
        {
            foreach (var pair in tracks.ToList())
            {
                TrackEntry e = pair.Value;
                if (!tracks.TryGetValue(pair.Key, out TrackEntry now) || now != e) continue;
                // The delta is ignored here, unlike Spine, which advances each track's time by it.
                if (e.setAt >= UnityEngine.Time.frameCount || e.loops > 0 && !e.Loop) continue;
                e.loops++;
                e.OnComplete(this, pair.Key);
            }
        }
    }

    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly int setAt;
        internal int loops;
        public bool Loop { get; }
        public event AnimationState.CompleteDelegate Complete;

        internal TrackEntry(string animationName, bool loop, int setAt) { this.animationName = animationName; Loop = loop; this.setAt = setAt; }
        internal void OnComplete(AnimationState state, int trackIndex) { Complete?.Invoke(state, trackIndex, loops); }
        public override string ToString() { return animationName ?? "<none>"; }
    }

    public class Skeleton { }
}
