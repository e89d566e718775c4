/*
 * Map decoration that, when clicked, plays one randomly chosen interaction animation on Spine
 * track 0 and then returns to its looping default animation; clicks during an interaction are
 * ignored.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class MapSpineElement : MonoBehaviour
{
    [SpineAnimation]
    public string defaultAnimation;

    [SpineAnimation]
    public string[] interactAnimations;

    /// <summary>
    /// Set on click and cleared by the Complete callback, so only one interaction plays at a time.
    /// </summary>
    private bool isInteracting = false;

    private SkeletonAnimation skeletonAnimation;
    public Spine.AnimationState spineAnimationState;
    public Skeleton skeleton;


    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.state;
        skeleton = skeletonAnimation.skeleton;
    }

    public void OnClick()
    {
        if (!isInteracting)
        {
            isInteracting = true;

            int id = Random.Range(0, interactAnimations.Length);

            // Play animation on the current track. Track 0 is the main animation used by the AnimationState.
            TrackEntry e = spineAnimationState.SetAnimation(0, interactAnimations[id], false);
            // SetAnimation returns a new TrackEntry each time, so this handler fires once per
            // interaction.
            e.Complete += playNormalAnimation; 
            
            Debug.Log("Start interacting!!!!!!!!");
        }
        else 
        {
            Debug.Log("Is interacting!!!!!!!!");
        }
    }

    public void playNormalAnimation(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        isInteracting = false;
        spineAnimationState.SetAnimation(0, defaultAnimation, true); 
    }
}
