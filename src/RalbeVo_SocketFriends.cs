/*
 * Holds the data shapes of friend and score replies. The types deriving from EventArgs wrap a
 * content payload so that a socket success event can hand them over, and a handler can tell which
 * reply it got from the runtime type. PopFriend, PopFriendData and PopScoreWithUserInfo are the
 * plain records inside those payloads.
 */
using System;
using System.Collections.Generic;
using RalbeVo;

public class PopFriends : EventArgs
{
    public List<PopFriend> content;
}

public class PopFriendScores : EventArgs
{
    public Request request;
    public List<PopScoreWithUserInfo> content;
}

public class PopFrendsNew : EventArgs
{
    public List<PopFriendData> content;
}

public class PopFriendDataContent : EventArgs
{
    public PopFriendData content;
}

public class PopFriend {
    public int userId;
    public int friendUserId;
    public long staminaSentTime;
    public int staminaReceived;
    public int friendLevel;
    public string friendSns;
}

public class PopFriendData
{
    public int friendUserId;
    public long staminaSentTime;
    public int staminaReceived;
    public int maxLevel;
    public int totalStar;
    public int snsType;
    public string snsAccount;
    public string snsName;
    public string snsIcon;
}

public class PopUserWithFriends : EventArgs
{
    public PopUser user;
    public List<PopFriend> friends;
}

public class PopScoreWithUserInfo {
    public int userId;
    public int level;
    public int score;
    public int star;
    public string userName;
    public string userIcon;
}

public class PopWorldScore : EventArgs
{
    public List<PopScoreWithUserInfo> content;
}
