/*
 * Adapts the HERS account to the generic SnsBase interface: login, login state and the user id
 * come from HersSDK, while name and icon are read from a cached SnsUserData that GetUserData fills
 * on first request. SnsBase supplies do-nothing, empty or failure defaults for every social
 * feature, and SnsHersImp overrides only login, identity and profile lookup; friends are always
 * reported as null.
 */
using System.Collections.Generic;
//喜欢炫舞
public class SnsHersImp : SnsBase
{

    public override void Login(System.Action<int> callback)
    {

        // An existing session answers with 0 at once, without calling HersSDK.Login.
        if (IsLogin())
        {
            callback(0);
        }
        else
        {
            HersSDK.Login(callback);
        }
    }

    public override bool IsLogin()
    {
        return HersSDK.IsLogin();
    }

    public override string GetSnsId()
    {
        return HersSDK.GetUserId();
    }

    public override string GetSnsName()
    {
        // Until GetUserData has loaded a profile, name and icon fall back to empty strings.
        if (player != null)
        {
            return player.name;
        }
        return string.Empty;
    }

    public override string GetSnsIcon()
    {
        if (player != null)
        {
            return player.playerImageUrl;
        }
        return string.Empty;
    }



    public override void GetUserData(System.Action<SnsUserData> callback)
    {
        if (player != null)
        {
            callback(player);
        }
        else
        {
            // The fetched profile is stored in player, so later GetUserData, GetSnsName and
            // GetSnsIcon calls reuse it without another request.
            HersSDK.GetPlayerInfo(obj =>
            {
                player = obj;
                if (callback != null)
                {
                    callback(player);
                }
            });
        }
    }

    public override void GetFriends(System.Action<List<SnsUserData>> callback)
    {
        if (callback != null)
        {
            callback(null);
        }
    }
}

public class SnsBase
{

    public enum SnsType
    {
        NONE,
        FACEBOOK,
        WECHAT,
        HERS,
        YSDK,
        OPPO,
        VIVO,
        MEIZU,
        END
    }

    protected SnsUserData player;

    protected List<SnsUserData> friends;

    public virtual void Login(System.Action<int> callback)
    {
        // Base implementations report failure as -1 through the callback and accept a null
        // callback.
        if (callback != null)
            callback(-1);
    }

    public virtual void Logout(System.Action<int> callback = null)
    {
        if (callback != null)
            callback(-1);
    }

    public virtual bool IsLogin()
    {
        return false;
    }

    public virtual string GetSnsId()
    {
        return string.Empty;
    }

    public virtual string GetSnsName()
    {
        return string.Empty;
    }

    public virtual string GetSnsIcon()
    {
        return string.Empty;
    }

    public virtual void Invite()
    {

    }

    public virtual void Share(string link)
    {

    }

    public virtual void GetUserData(System.Action<SnsUserData> callback)
    {
        if (callback != null)
            callback(null);
    }

    public virtual void GetFriends(System.Action<List<SnsUserData>> callback)
    {
        if (callback != null)
            callback(null);
    }

    public virtual void GetInivitedFriends(System.Action<List<string>> callback)
    {
        if (callback != null)
            callback(null);
    }

}
