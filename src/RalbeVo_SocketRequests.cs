/*
 * Defines the request payloads sent to the game server and the user, item, score and version
 * records that replies carry. Every request derives from PopRequest, whose constructor runs before
 * each subclass constructor and fills in the user id and level versions; the subclass then sets
 * its reqType code, gameId, reqTime and its own fields. Requests that start or end a level also
 * copy the current user's stamina and its timestamp when they are built. PopUser holds the
 * player's account state and answers whether the wheel or check-in is available.
 */
using System;
using UnityEngine;
using System.Text;
using System.Net.Sockets;
using System.Collections.Generic;
using RalbeVo;
using JsonFx.Json;
using UnityEngine.SceneManagement;
using PopFish;

[Serializable]
public class PopRequest
{
    /// <summary>
    /// Stays 0 when there is no user or the user still has the temporary id.
    /// </summary>
    public int userId = 0;
    public long reqTime = 0L;
    public int reqType = 0;

    public int gameId = 0;
    public string levelsVersion = null;
    public string levelsBaseVersion = null;

    /// <summary>
    /// PopUserManager.main must exist, and PopLevels.main must too unless PlayerPrefs holds a
    /// non-empty levelVersion.
    /// </summary>
    public PopRequest()
    {
        if (PopLevels.main != null)
            levelsBaseVersion = PopLevels.main.levelsVersion;//localVersion
        // A non-empty levelVersion saved in PlayerPrefs takes priority over the loaded levels'
        // version, and a stored value of length zero falls back to it. So levelsVersion can differ
        // from levelsBaseVersion.
        if (PlayerPrefs.HasKey("levelVersion") && PlayerPrefs.GetString("levelVersion").Length > 0)
            levelsVersion = PlayerPrefs.GetString("levelVersion");
        else
            levelsVersion = PopLevels.main.levelsVersion;

        if ((PopUserManager.main.popUser != null) && PopUserManager.main.popUser.userId != PopUserManager.TEMP_USER_ID)
        {
            userId = PopUserManager.main.popUser.userId;
        }
    }

    public long getReqTime()
    {
        return reqTime;
    }
    public void setReqTime(long reqTime)
    {
        this.reqTime = reqTime;
    }
    public int getReqType()
    {
        return reqType;
    }
    public void setReqType(int reqType)
    {
        this.reqType = reqType;
    }
    public int getGameId()
    {
        return gameId;
    }
    public void setGameId(int gameId)
    {
        this.gameId = gameId;
    }
    public string getLevelsVersion()
    {
        return levelsVersion;
    }
    public void setLevelsVersion(string levelsVersion)
    {
        this.levelsVersion = levelsVersion;
    }
    public string getLevelsBaseVersion()
    {
        return levelsBaseVersion;
    }
    public void setLevelsBaseVersion(string levelsBaseVersion)
    {
        this.levelsBaseVersion = levelsBaseVersion;
    }

}

[Serializable]
public class PopStartLevelRequest : PopRequest
{
    public int level;
    public Dictionary<int, int> carryItems;
    public double stamina;
    public long staminaTime;

    /// <summary>
    /// The arguments are stored as given. Stamina and staminaTime are read from the current user
    /// here, so they reflect the moment the request is built, not when it is sent, and a user has
    /// to exist.
    /// </summary>
    public PopStartLevelRequest(int gameId, long reqTime, int level, Dictionary<int, int> carryItems)
    {
        reqType = 1;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.level = level;
        this.carryItems = carryItems;

        var user = PopUserManager.main.popUser;
        this.stamina = user.stamina;
        this.staminaTime = user.staminaTime;
    }
}

[Serializable]
public class PopBuyLivesRequest : PopRequest
{
    public int price;
    public PopBuyLivesRequest(int gameId, long reqTime, int price)
    {
        this.gameId = gameId;
        this.reqTime = reqTime;
        // reqType 2 is shared with PopBuyIapRequest and PopUseItemRequest, so the type code alone
        // does not tell these three apart.
        reqType = 2;
        this.price = price;
    }
}

[Serializable]
public class PopBuyIapRequest : PopRequest
{
    public string iapId;
    public int diamond;

    public PopBuyIapRequest(int gameId, long reqTime, string iapId, int diamond)
    {
        this.gameId = gameId;
        this.reqTime = reqTime;
        //Type:2 扣钻石
        reqType = 2;
        this.iapId = iapId;
        this.diamond = diamond;
    }
}

[Serializable]
public class PopUseItemRequest : PopRequest
{
    public Dictionary<int, int> useItems;
    public int level;

    public PopUseItemRequest(int gameId, long reqTime, Dictionary<int, int> useItems, int level)
    {
        this.gameId = gameId;
        this.reqTime = reqTime;
        //Type:2 扣钻石
        reqType = 2;
        this.useItems = useItems;
        this.level = level;
    }
}

[Serializable]
public class PopBuyItemRequest : PopRequest
{
    public int itemType;
    public int itemCount;
    public int price;
    public long unlimitedLifeTime;

    /// <summary>
    /// This form sets only reqType, leaving item, count, price and gameId at their defaults for the
    /// caller to fill.
    /// </summary>
    public PopBuyItemRequest()
    {
        reqType = 3;
    }

    public PopBuyItemRequest(int gameId, long reqTime, int itemType, int itemCount, int price)
    {
        reqType = 3;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.itemType = itemType;
        this.itemCount = itemCount;
        this.price = price;
    }
}

//大转盘获得道具
[Serializable]
public class PopAcquireItemRequest : PopRequest {
    
    public Dictionary<int, int> acquireItems;
    public long unlimitedLifeTime;

    public PopAcquireItemRequest(int gameId, long reqTime, Dictionary<int, int> acquireItems, long unlimitedLifeTime)
    {
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.reqType = 4;
        this.acquireItems = acquireItems;
        this.unlimitedLifeTime = unlimitedLifeTime;
    }
}



[Serializable]
public class PopContinueRequest : PopRequest
{
    public int level;
    public int useDiamond;
    public Dictionary<int, int> completionDict;

    public PopContinueRequest(int gameId, long reqTime, int level, int useDiamond, Dictionary<int, int> completionDict)
    {
        reqType = 14;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.level = level;
        this.useDiamond = useDiamond;
        this.completionDict = completionDict;
    }
}

[Serializable]
public class PopEndLevelRequest : PopRequest
{
    public int level;
    public bool success;
    public int steps;
    public int score;
    public int oriStar;
    public int newStar;
    public Dictionary<int, int> completionDict;

    public double stamina;
    public long staminaTime;

    /// <summary>
    /// Stamina is copied from the current user at construction, as in PopStartLevelRequest.
    /// </summary>
    public PopEndLevelRequest(int gameId, long reqTime, int level, bool success, int steps, int score, int oriStar, int newStar, Dictionary<int, int> completionDict)
    {
        reqType = 5;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.level = level;
        this.success = success;
        this.steps = steps;
        this.score = score;
        this.oriStar = oriStar;
        this.newStar = newStar;
        this.completionDict = completionDict;
        var user = PopUserManager.main.popUser;
        this.stamina = user.stamina;
        this.staminaTime = user.staminaTime;
    }
}

/// <summary>
/// Unlike most requests here it is internal and not marked Serializable.
/// </summary>
internal class PopAcquireEventItemRequest : PopRequest
{
    public int eventId;
    public int eventLevel;
    public Dictionary<int, int> acquireItems;
    public long unlimitedLifeTime;

    public PopAcquireEventItemRequest(int gameId, long reqTime, int eventId, int eventLevel, Dictionary<int, int> acquireItems, long unlimitedLifeTime)
    {
        reqType = 13;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.eventId = eventId;
        this.eventLevel = eventLevel;
        this.acquireItems = acquireItems;
        this.unlimitedLifeTime = unlimitedLifeTime;
    }
}

// for event house world
internal class PopStartHouseLevelRequest : PopRequest
{
    public int eventId;
    public int level;
    public Dictionary<int, int> carryItems;
    public double stamina;
    public long staminaTime;
    /// <summary>
    /// Mirrors PopStartLevelRequest with an added eventId under its own reqType 11, including the
    /// same stamina snapshot.
    /// </summary>
    public PopStartHouseLevelRequest(int gameId, long reqTime, int eventId, int level, Dictionary<int, int> carryItems)
    {
        reqType = 11;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.eventId = eventId;
        this.level = level;
        this.carryItems = carryItems;

        var user = PopUserManager.main.popUser;
        this.stamina = user.stamina;
        this.staminaTime = user.staminaTime;
    }
}

// for event house world
internal class PopEndHouseLevelRequest : PopRequest
{
    public int eventId;
    public int level;
    public bool success;
    public int steps;
    public int score;
    public int oriStar;
    public int newStar;

    public double stamina;
    public long staminaTime;

    public PopEndHouseLevelRequest(int gameId, long reqTime, int eventId, int level, bool success, int steps, int score, int oriStar, int newStar)
    {
        reqType = 12;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.eventId = eventId;
        this.level = level;
        this.success = success;
        this.steps = steps;
        this.score = score;
        this.oriStar = oriStar;
        this.newStar = newStar;
        var user = PopUserManager.main.popUser;
        this.stamina = user.stamina;
        this.staminaTime = user.staminaTime;
    }
}

[Serializable]
public class PopUseStaminaItemRequest : PopRequest
{
    public int itemType;

    public PopUseStaminaItemRequest(int gameId, long reqTime, int itemType)
    {
        reqType = 6;
        this.gameId = gameId;
        this.reqTime = reqTime;
        this.itemType = itemType;
    }
}

/// <summary>
/// Account state of the player, handed over as reply args since it derives from EventArgs.
/// </summary>
public class PopUser : EventArgs
{
    public int userId;
    public double stamina;
    public long staminaTime;
    public long unlimitedStamiaTime;
    public int coin;
    public int diamond;
    public int gameId;
    public string huId;
    public string uniqueCode;
    public long lastPopEventTime;
    public long nextWheelTime;
    public int timeZone;
    public int maxGroupMailId;
    public int maxCheckInId;
    public long nextCheckInTime;
    public long serverTime;
    public long lastAdsTime; //广告信息写回PlayerPrefs
    public int adsRemainingToday; //广告信息写回PlayerPrefs
    public int extendStamina;
    public int savingBox;


    public int totalStar;
    public string snsAccount;
	public int staminaToSend;
	public	int snsType;
	public	string snsName;
	public	string snsIcon;
    public int maxLevel;

    public List<PopItem> items;
    public List<PopScore> scores;

    /// <summary>
    /// A fresh user starts with the temporary id, lives_limit stamina stamped with the current
    /// time, no coins or diamonds, and empty item and score lists. Fields not set here keep their
    /// defaults, so nextWheelTime and nextCheckInTime are 0.
    /// </summary>
    public PopUser()
    {
        userId = PopUserManager.TEMP_USER_ID;
        stamina = LiveSystemAssistant.lives_limit;
        staminaTime = PopUtils.GetCurrentTimeInMillis();
        unlimitedStamiaTime = 0L;
        coin = 0;
        diamond = 0;
        gameId = 0;
        huId = null;
        items = new List<PopItem>();
        scores = new List<PopScore>();
    }

    /// <summary>
    /// Same defaults as the parameterless constructor, but keeps the given huId.
    /// </summary>
    public PopUser(string huId)
    {
        userId = PopUserManager.TEMP_USER_ID;
        stamina = LiveSystemAssistant.lives_limit;
        staminaTime = PopUtils.GetCurrentTimeInMillis();
        unlimitedStamiaTime = 0L;
        coin = 0;
        diamond = 0;
        gameId = 0;
        this.huId = huId;
        items = new List<PopItem>();
        scores = new List<PopScore>();
    }

    /// <summary>
    /// Adds delta to the stored count of itemType, creating the entry when it is missing. With type
    /// 3 at count 2, delta -1 leaves 1; an absent type 7 with delta 5 gets a new entry of 5. An
    /// absent type with a negative delta is stored with that negative count, since counts are not
    /// clamped.
    /// </summary>
    public void ChangeItem(int itemType, int delta)
    {
        PopItem item = items.Find(item1 => item1.itemType == itemType);
        if (item != null)
        {
            item.itemCount += delta;
        }
        else
        {
            PopItem popItem = new PopItem(itemType, delta);
            items.Add(popItem);
        }
    }

    /// <summary>
    /// Returns false for the temporary user. Otherwise it is true only once the current time in
    /// milliseconds is strictly past nextWheelTime: equal times still give false, and a
    /// nextWheelTime of 0 lets it through at once.
    /// </summary>
    public bool CanWheel()
    {
        bool ret = false;
        if (userId != PopUserManager.TEMP_USER_ID)
        {
            long curTime = PopUtils.GetCurrentTimeInMillis();
            if (curTime > nextWheelTime) ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Same rule as CanWheel, measured against nextCheckInTime.
    /// </summary>
    public bool CanCheckin()
    {
        bool ret = false;
        if (userId != PopUserManager.TEMP_USER_ID)
        {
            long curTime = PopUtils.GetCurrentTimeInMillis();
            if (curTime > nextCheckInTime) ret = true;
        }
        return ret;
    }
}

public class PopItem
{
    public int itemType;
    public int itemCount;

    public PopItem()
    {
    }

    public PopItem(int itemType, int itemCount)
    {
        this.itemType = itemType;
        this.itemCount = itemCount;
    }
}

public class PopScore
{
    public int userId;
    public int level;
    public int score;

    public PopScore()
    {
    }

    public PopScore(int level, int score)
    {
        this.level = level;
        this.score = score;
    }
}

public class PopUserWithDeltaItem : EventArgs
{
    public PopUser popUserCore;
    public Dictionary<string, int> itemChange;
}

public class VersionInfo
{
    public string versionName;

    public int versionCode;

    public string versionDesc;

    public long versionValidTime;
}

public class VersionResponse : EventArgs
{
    public bool needUpdate;
    public VersionInfo versionInfo;
    public LevelVersionInfo levelVersionInfo;
}

public class LevelVersionInfo
{
    public string levelVersionName;

    public string levelVersionUrl;
}
