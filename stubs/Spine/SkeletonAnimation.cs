// Stand-in for Spine.Unity.SkeletonAnimation, SkeletonGraphic and the SpineAnimation attribute: renderers
// that draw nothing and step their AnimationState each frame (so an inactive or destroyed one stays still).
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized] Spine.AnimationState animationState = new Spine.AnimationState();
        [NonSerialized] Skeleton skeletonData = new Skeleton();
        public Spine.AnimationState state { get { return animationState; } }
        public Skeleton skeleton { get { return skeletonData; } }
        void Update() { animationState.Update(Time.deltaTime); }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        [NonSerialized] Spine.AnimationState animationState = new Spine.AnimationState();
        public Spine.AnimationState AnimationState { get { return animationState; } }
        void Update() { animationState.Update(Time.deltaTime); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute { }
}
