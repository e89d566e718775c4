/*
 * Describes one level reward: its kind, the profile key that marks it claimed, the tip text key,
 * the level and the items it grants. The MapGift constructor derives all of these from map data
 * and takes sprites from GiftUnlockAssistant.main, which must exist for Gift and Life types.
 * Time-limited gifts use the empty constructor and are filled field by field by
 * GiftUnlockAssistant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalbeVo;
using PopFish;

[System.Serializable]
public class GiftUnlock
{
    public enum GiftType
    {
        Gift = 1,
        Life = 2,
        Time = 3
    }
    public GiftType type;
    public string unlockMark;
    public string tipWordKey;
    public int unlockLevel;
    public List<GameItemWithNum> gifts = new List<GameItemWithNum>();

    public Sprite sprite;

    //For Time Limit Gift
    public DateTime startTime;
    public DateTime endTime;

    public GiftUnlock()
    {
        unlockMark = string.Empty;
        tipWordKey = string.Empty;
        unlockLevel = 0;
        type = GiftType.Gift;
        sprite = null;
        startTime = new DateTime();
        endTime = new DateTime();
    }
    public GiftUnlock(MapGift mapGift)
    {
        // For example, level 12 gives the mark "gift_unlock12".
        unlockMark = "gift_unlock" + mapGift.level;
        type = (GiftType)mapGift.type;
        // Only Gift and Life are matched, so for any other type tipWordKey and sprite stay null.
        if (type == GiftType.Gift)
        {
            tipWordKey = "Tips_unlock_gift";
            sprite = GiftUnlockAssistant.main.giftSprite;
        }
        else if (type == GiftType.Life)
        {
            tipWordKey = "Tips_unlock_lives";
            sprite = GiftUnlockAssistant.main.livesSprite;
        }
        unlockLevel = mapGift.level;

        // Each key is an ItemType number as text, so key "3" with value 2 becomes one entry of 2
        // of ItemType 3; a non-numeric key throws from int.Parse.
        foreach(string key in mapGift.gifts.Keys){
            int propNum = mapGift.gifts[key];
            GameItemWithNum gift = new GameItemWithNum();
            gift.itemId = PopUtils.ConvertItemTypeString((ItemType)int.Parse(key));
            gift.itemNum = propNum;
            gifts.Add(gift);
        }
    }
}
