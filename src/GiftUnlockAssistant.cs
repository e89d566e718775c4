/*
 * A singleton that finds the reward for a finished level and grants it. Rewards come from two
 * lists: mapGifts, turned into a new GiftUnlock on each lookup, and timeLimitGiftUnlocks, built
 * from event data by TransferEventToGiftUnlock and pruned by a once-per-second coroutine. GetGift
 * marks the reward claimed in the profile, adds its items, then queues a server request and, for
 * event gifts, sends sync data over the socket. Listeners learn of list changes through
 * onGiftChanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using RalbeVo;
using PopFish;

public class GiftUnlockAssistant : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake wins; GiftUnlock's constructor reads the sprites
    /// from it.
    /// </summary>
    public static GiftUnlockAssistant main;
    /// <summary>
    /// Starts as an empty action so it can be invoked without a null check.
    /// </summary>
    public static Action onGiftChanged = () => { };

    public Sprite giftSprite;
    public Sprite livesSprite;

    /// <summary>
    /// Lets at most one GiftUnlockSystemRoutine loop run at a time.
    /// </summary>
    public bool isCheckingExpired = false;
    public List<GiftUnlock> timeLimitGiftUnlocks = new List<GiftUnlock>();
    public List<MapGift> mapGifts = new List<MapGift>();
    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// A map gift for the level wins over a time-limited one. A time-limited entry is returned as
    /// the stored object itself, and null means the level has no reward.
    /// </summary>
    public GiftUnlock FindUnlockItem(int levelFinished)
    {
        if (mapGifts != null)
        {
            var gift = mapGifts.Find(x => x.level == levelFinished);
            if (gift != null)
            {
                return new GiftUnlock(gift);
            }
            else
            {
                GiftUnlock timeLimit = timeLimitGiftUnlocks.Find(obj => obj.unlockLevel == levelFinished);
                if (timeLimit != null)
                {
                    return timeLimit;
                }
                return null;
            }
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Returns true only when the current level has a reward whose unlock mark in the profile is
    /// still 0, meaning it has not been claimed.
    /// </summary>
    public bool CheckShowGiftUnlock()
    {
        bool show = false;
        GiftUnlock unlockItem = main.FindUnlockItem(ProfileAssistant.main.local_profile.current_level);

        if (unlockItem != null)
        {
            if (ProfileAssistant.main.local_profile[unlockItem.unlockMark] == 0)
            {
                show = true;
            }
        }
        return show;
    }

    public bool GetGift()
    {
        bool show = false;
        GiftUnlock unlockItem = main.FindUnlockItem(ProfileAssistant.main.local_profile.current_level);

        if (unlockItem != null)
        {
            if (ProfileAssistant.main.local_profile[unlockItem.unlockMark] == 0)
            {
                // The mark is set to 1 before the items are added, so a second call for the same
                // level adds nothing.
                ProfileAssistant.main.local_profile[unlockItem.unlockMark] = 1;

                foreach(GameItemWithNum gameItemWithNum in unlockItem.gifts) 
                {
                    ProfileAssistant.main.local_profile[gameItemWithNum.itemId] += gameItemWithNum.itemNum;
                }
                ItemCounter.RefreshAll();

                // Map gifts are reported through PopUserManager only while a pop user exists.
                // Time-limited gifts are reported against the active Activity event instead.
                if (unlockItem.type != GiftUnlock.GiftType.Time)
                {
                    if (PopUserManager.main.popUser != null)
                    {
                        PopUserManager.main.LoadFromProfileData();

                        PopUserManager.main.SavePopUserToPrefs(false);

                        // The dictionary is keyed by the numeric ItemType of each item, so Add
                        // throws if gifts holds the same item twice.
                        Dictionary<int, int> informationDic = new Dictionary<int, int>();
                        foreach (GameItemWithNum gameItemWithNum in unlockItem.gifts)
                        {
                            informationDic.Add((int)PopUtils.ConvertItemType(gameItemWithNum.itemId), gameItemWithNum.itemNum);
                        }

                        PopAcquireItemRequest popRequest =
                            new PopAcquireItemRequest(PopUserManager.main.popUser.gameId,
                            PopUtils.GetCurrentTimeInMillis(), informationDic, 0);

                        PopUserManager.main.SavePlayerPopRequest(popRequest);
                    }
                }
                else
                {
                    // With no Activity event loaded, nothing is reported, although the items were
                    // already added locally.
                    LocalEventUserData localEvent = PopEventDataAssistant.main.GetEventByType(LocalEventUserData.EventUserDataType.Activity);
                    if (localEvent != null)
                    {
                        Dictionary<int, int> informationDic = new Dictionary<int, int>();
                        foreach (GameItemWithNum gameItemWithNum in unlockItem.gifts)
                        {
                            informationDic.Add((int)PopUtils.ConvertItemType(gameItemWithNum.itemId), gameItemWithNum.itemNum);
                        }
                        PopAcquireEventItemRequest popRequest =
                            new PopAcquireEventItemRequest(PopUserManager.main.popUser.gameId,
                            PopUtils.GetCurrentTimeInMillis(), localEvent.eventId,
                            ProfileAssistant.main.local_profile.current_level, informationDic, PopUserManager.main.popUser.unlimitedStamiaTime);

                        PopUserManager.main.SavePlayerPopRequest(popRequest);
                        if (PopUserManager.main.popUser != null)
                        {
                            if (PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID)
                            {
                                RequestSyncData sendData = PopUserManager.main.GenerateSyncSendData();
                                if (popRequest != null)
                                {
                                    MySocket.main.Send(sendData);
                                    // Both handlers are attached for each send and each one
                                    // detaches both, so whichever reply comes first ends the
                                    // subscription.
                                    MySocket.main.SocketSuccess += OnUploadUserDataSuccess;
                                    MySocket.main.SocketFailed += OnUploadUserDataFail;
                                }
                            }
                        }
                    }
                }
            }
            // Returns true whenever the current level has a reward, even when it was already
            // claimed and nothing was granted.
            show = true;
        }
        return show;
    }

    /// <summary>
    /// Turns an event's unclaimed level rewards into time-limited gifts that expire when the event
    /// does. Expiry is measured against the server time held at the moment of the call.
    /// </summary>
    public void TransferEventToGiftUnlock(PopEventUserData data)
    {
        long currentTime = PopUserManager.main.popUser.serverTime;

        long endTime = data.endTime;

        if (endTime <= currentTime)
        {
            return;
        }

        // Only the remaining span is carried over, so the local expiry is DateTime.Now plus that
        // span.
        long timeDiff = endTime - currentTime;

        string[] levelArray = data.levelVar.Split(',');

        string[] completedArray = data.rewardCollect.Split(',');

        List<string> levelList = new List<string>(levelArray);

        List<string> completedList = new List<string>(completedArray);

        List<int> needList = new List<int>();

        // needList keeps, in order, the levels in levelVar that are absent from rewardCollect; a
        // non-numeric level throws.
        foreach (string level in levelList)
        {
            if (!completedList.Contains(level))
            {
                int levelNum = int.Parse(level);
                needList.Add(levelNum);
            }
        }
        bool hasNewTimeGift = false;

        // Reward keys index needList, not levelVar. For example, levelVar "5,8,12" with
        // rewardCollect "8" gives needList [5, 12], so key "1" rewards level 12; keys out of range
        // are skipped.
        foreach (KeyValuePair<string, Dictionary<string, string>> pair in data.levelRewards)
        {
            int index = int.Parse(pair.Key);
            if (needList.Count > index
                && index >= 0)
            {
                int level = needList[index];
                if (completedList.Contains(level.ToString()))
                {
                    continue;
                }
                GiftUnlock giftItem = new GiftUnlock();
                // For example, event 7 and level 12 give the mark "7-12", so each event level is
                // claimed on its own.
                giftItem.unlockMark = data.eventId.ToString() + '-' + level.ToString();
                giftItem.type = GiftUnlock.GiftType.Time;
                giftItem.unlockLevel = level;
                giftItem.startTime = DateTime.Now;
                giftItem.endTime = DateTime.Now.AddMilliseconds(timeDiff);
                foreach (KeyValuePair<string, string> gift in pair.Value)
                {
                    int itemTypeInDataKey = int.Parse(gift.Key);
                    int numOfItem = int.Parse(gift.Value);
                    string newItemType = PopUtils.ConvertItemTypeString((ItemType)itemTypeInDataKey);
                    GameItemWithNum gameItemWithNum = new GameItemWithNum(newItemType, numOfItem);
                    giftItem.gifts.Add(gameItemWithNum);
                }
                timeLimitGiftUnlocks.Add(giftItem);
                hasNewTimeGift = true;
            }
        }
        // The expiry loop starts only when something was added, but onGiftChanged fires either
        // way.
        if (hasNewTimeGift)
        {
            StartCoroutine(GiftUnlockSystemRoutine());
        }
        onGiftChanged();
    }

    /// <summary>
    /// Each second it drops Time gifts whose end has passed. After a pass that removed something,
    /// it stops and clears the flag if no Time gifts remain.
    /// </summary>
    IEnumerator GiftUnlockSystemRoutine()
    {
        if (isCheckingExpired)
        {
            yield break;
        }
        isCheckingExpired = true;
        while (true)
        {
            int removeGiftNum = timeLimitGiftUnlocks.RemoveAll(obj => obj.type == GiftUnlock.GiftType.Time 
                                && obj.endTime <= DateTime.Now && obj.startTime < DateTime.Now);
            if (removeGiftNum > 0)
            {
                onGiftChanged();
                var activeList = timeLimitGiftUnlocks.FindAll(obj => obj.type == GiftUnlock.GiftType.Time);
                if (activeList.Count <= 0)
                {
                    isCheckingExpired = false;
                    break;
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// The reply is not inspected; the handler only detaches both subscriptions.
    /// </summary>
    void OnUploadUserDataSuccess(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnUploadUserDataSuccess;
        MySocket.main.SocketFailed -= OnUploadUserDataFail;
    }

    void OnUploadUserDataFail(object sender, EventArgs e)
    {
        MySocket.main.SocketSuccess -= OnUploadUserDataSuccess;
        MySocket.main.SocketFailed -= OnUploadUserDataFail;
    }
}
