/*
 * Public summaries of other players (id, max level, stars, name, icon), carried as EventArgs,
 * either singly or as lists.
 */
using System.Collections.Generic;
using System;
public class PopOtherUser
{
	public int userid;
	public int maxLevel;
	public int totalStar;
	public string name;
	public string icon;
}
public class PopOtherUsers:EventArgs
{
	public List<PopOtherUser> content;
}

public class PopOtherUserData : EventArgs
{
	public PopOtherUser content;
}
