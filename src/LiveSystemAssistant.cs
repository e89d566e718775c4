// The lives: count, limit, refill period, the limited or unlimited mode and the stars a score earns.
using System;
using UnityEngine;
using PopFish;

public class LiveSystemAssistant : MonoBehaviour
{
	public enum Mode
	{
		None,
		Custom,
		Unlimite,
	}

	public static LiveSystemAssistant main;
	public static event Action ModeChanged;

	public static int lives_limit = 5;
	public static TimeSpan refilling_time = new TimeSpan(0, 30, 0);

	public Mode currentMode = Mode.None;

	LiveSystemImp imp = new CustomLiveSystemImp();
	PopUser syncedUser;

	public static int lives
	{
		get { return main.imp.GetLives(); }
		set { main.imp.SetLives(value); }
	}

	public static int getLivesLimit()
	{
		return lives_limit;
	}

	public static void BurnLive()
	{
		lives--;
	}

	public static int GetLevelStar(int score)
	{
		int star = 0;
		if (score > LevelProfile.main.firstStarScore)
		{
			star++;
		}
		if (score > LevelProfile.main.secondStarScore)
		{
			star++;
		}
		if (score > LevelProfile.main.thirdStarScore)
		{
			star++;
		}
		return star;
	}

	/// <summary>
	/// A completed level gives back the life its start burnt, whatever its score: only a lost level
	/// costs a life. True when the life came back.
	/// </summary>
	public static bool LevelCompleteReturnLive(int score)
	{
		lives++;
		return true;
	}

	void Awake()
	{
		main = this;
	}

	void Update()
	{
		PopUser user = PopUserManager.main.popUser;
		Mode mode = Mode.Custom;
		if (user != null && user.unlimitedStamiaTime > PopUtils.GetCurrentTimeInMillis())
		{
			mode = Mode.Unlimite;
		}
		if (mode != currentMode)
		{
			currentMode = mode;
			if (mode == Mode.Unlimite)
			{
				imp = new UnlimitedLiveSystemImp();
			}
			else
			{
				imp = new CustomLiveSystemImp();
			}
			syncedUser = null;
			if (ModeChanged != null)
			{
				ModeChanged();
			}
		}
		if (user != syncedUser)
		{
			syncedUser = user;
			imp.SyncLive();
		}
		imp.RefreshLive();
	}
}
