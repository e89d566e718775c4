// Facebook as an SNS, through the Facebook SDK: login, the player's id and name, the friends who play, invite and share.
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Logs in through the Facebook SDK, asking for the public profile and friends permissions, and
/// answers the player's id, name and picture from the SDK's login state and the cached player
/// record. GetUserData fills player from the /me query, and GetFriends replaces friends with the
/// /me/friends list. Name and icon stay empty until GetUserData has succeeded.
/// </summary>
public class SnsFacebookImp : SnsBase
{
	public override void Login(Action<int> callback)
	{
		if (IsLogin())
		{
			if (callback != null)
				callback(0);
			return;
		}
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
		{
			if (callback != null)
				callback(string.IsNullOrEmpty(result.Error) && !result.Cancelled && IsLogin() ? 0 : -1);
		});
	}

	public override void Logout(Action<int> callback = null)
	{
		FB.LogOut();
		// Dropping player makes GetSnsName and GetSnsIcon answer empty until GetUserData runs
		// again.
		player = null;
		if (callback != null)
			callback(0);
	}

	public override bool IsLogin()
	{
		return FB.IsLoggedIn;
	}

	public override string GetSnsId()
	{
		// The id comes from the access token, so it is available even before GetUserData has run.
		return IsLogin() ? AccessToken.CurrentAccessToken.UserId : string.Empty;
	}

	public override string GetSnsName()
	{
		return IsLogin() && player != null ? player.name : string.Empty;
	}

	public override string GetSnsIcon()
	{
		return IsLogin() && player != null ? player.playerImageUrl : string.Empty;
	}

	public override void Invite()
	{
		FB.AppRequest("Come and play with me!");
	}

	public override void Share(string link)
	{
		FB.ShareLink(new Uri(link));
	}

	public override void GetUserData(Action<SnsUserData> callback)
	{
		FB.API("/me?fields=id,name", HttpMethod.GET, result =>
		{
			// On an error, player becomes null instead of keeping the old record, and the callback
			// gets that null.
			player = string.IsNullOrEmpty(result.Error) ? User(result.ResultDictionary) : null;
			if (callback != null)
				callback(player);
		});
	}

	public override void GetFriends(Action<List<SnsUserData>> callback)
	{
		FB.API("/me/friends", HttpMethod.GET, result =>
		{
			object data;
			// friends is cleared first, so a failed query, or one with no "data" entry, hands null
			// and not the previous list.
			friends = null;
			if (string.IsNullOrEmpty(result.Error) && result.ResultDictionary.TryGetValue("data", out data))
				friends = ((List<object>)data).ConvertAll(f => User((IDictionary<string, object>)f));
			if (callback != null)
				callback(friends);
		});
	}

	static SnsUserData User(IDictionary<string, object> fields)
	{
		object name;
		SnsUserData user = new SnsUserData();
		user.id = (string)fields["id"];
		// id is read without a check, while a missing name falls back to an empty string.
		user.name = fields.TryGetValue("name", out name) ? (string)name : string.Empty;
		user.playerImageUrl = string.Empty;
		user.type = (int)SnsType.FACEBOOK;
		return user;
	}
}
