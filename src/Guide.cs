/*
 * Each Guide registers its GuideProfile at Awake in the static all dictionary, keyed by the
 * profile's level, and outside the editor it then removes its own GameObject through
 * ContentAssistant. LoadLevel sets GuideProfile.main to the guide for a level, or to null when
 * none should run.
 */
using System.Collections.Generic;
using UnityEngine;
using RalbeVo;
using PopFish;

public class Guide : MonoBehaviour
{
    public GuideProfile profile;
    public static Dictionary<int, GuideProfile> all = new Dictionary<int, GuideProfile>();

    private void Awake()
    {
        // Dictionary.Add throws ArgumentException if a second Guide registers the same level.
        all.Add(profile.level, profile);
        if (!Application.isEditor)
        {
            ContentAssistant.main.DestroyItem(gameObject);
        }
    }

    public static void LoadLevel(int key)
    {
        if (!all.ContainsKey(key))
        {
            GuideProfile.main = null;
            return;
        }

        // A guide is skipped once guide_level has reached its level or the player is already past
        // it. For example, guide_level 4 skips every guide up to level 4.
        if (key <= ProfileAssistant.main.local_profile.guide_level ||
            key < ProfileAssistant.main.local_profile.current_level)
        {
            GuideProfile.main = null;
            return;
        }
        
        bool shouldShowGuide = true;
        GuideProfile guide = all[key];
        if(guide.itemRequired != 0)
        {
            // As long as have one of the item the tips will be shown
            string propNeedString = PopUtils.ConvertItemTypeString((ItemType)guide.itemRequired);
            if(ProfileAssistant.main.local_profile[propNeedString] > 0)
            {
                shouldShowGuide = true;
            }else{
                shouldShowGuide = false;
            }
        }
        if(shouldShowGuide){
            GuideProfile.main = all[key];
            GuideProfile.main.currentStep = 0;
            GuideProfile.main.lastGeneratedChip = null;
        }else{
            GuideProfile.main = null;
        }
    }
}
