/*
 * Defines how lives are read, set, refilled and synced, with one finite and one unlimited
 * implementation. The finite one keeps an integer count and next_live_time in the local profile.
 * It mirrors them into the user's fractional stamina and staminaTime, both in milliseconds.
 * SyncLive copies user data into the profile, and UpdateStaminaTime copies the profile back.
 */
using UnityEngine;
using System;
using PopFish;

public abstract class LiveSystemImp
{
	/**
	 * @brief 获取当前体力值
	 */
	public abstract int GetLives();
	/**
	 * @brief 设置当前体力值
	 */
	public abstract void SetLives(int value);
	/**
	 * @brief 体力同步
	 */
	public abstract void SyncLive();
	/**
	 * @brief 体力恢复逻辑
	 */
	public abstract void RefreshLive();
}

/**
 * @brief 体力系统是整数分割的，此类实现有限体力系统的体力同步，设置等功能
 */
public class CustomLiveSystemImp : LiveSystemImp
{
	public override int GetLives()
	{
		return ProfileAssistant.main.local_profile["live"];
	}

	public override void SetLives(int value)
	{
		// Falling from full to below the limit starts the refill clock one interval from now.
		if (ProfileAssistant.main.local_profile["live"] >= LiveSystemAssistant.getLivesLimit() && value < LiveSystemAssistant.getLivesLimit ()) {
			ProfileAssistant.main.local_profile.next_live_time = DateTime.Now + LiveSystemAssistant.refilling_time;
		}

		// Values above the limit are clamped; at full, next_live_time is parked at now.
		if (value >= LiveSystemAssistant.getLivesLimit()) {
			value = LiveSystemAssistant.getLivesLimit ();
			ProfileAssistant.main.local_profile.next_live_time = DateTime.Now;
		}
		ProfileAssistant.main.local_profile["live"] = value;
		// The profile is written first so the user reload and UpdateStaminaTime see the new count.
		PopUserManager.main.LoadFromProfileData ();
        UpdateStaminaTime();
	}

	public override void RefreshLive ()
	{
		if (ProfileAssistant.main.local_profile ["live"] < LiveSystemAssistant.getLivesLimit () 
			&&
			ProfileAssistant.main.local_profile.next_live_time <= DateTime.Now) {
			// Adds a single life per call, so catching up on several intervals needs repeated
			// calls. The timer moves forward before SetLives; SetLives resets it to now only if
			// the limit is reached.
			int updatedLiveValue = GetLives() + 1;
			ProfileAssistant.main.local_profile.next_live_time += LiveSystemAssistant.refilling_time;
			SetLives (updatedLiveValue);
		}
	}

	public override void SyncLive ()
	{	
		var user = PopUserManager.main.popUser;
		if (user == null || user.staminaTime == 0)
			return;
		var now = DateTime.Now;
		// Adds refills earned since staminaTime; for example, stamina 2.5 plus 1.5 intervals
		// elapsed gives 4.0, capped at the limit.
		var syncedStamina = user.stamina + (now.ConvertDateTimeLong () - user.staminaTime) / LiveSystemAssistant.refilling_time.TotalMilliseconds;
		syncedStamina = Math.Min (LiveSystemAssistant.getLivesLimit (), syncedStamina);
		ProfileAssistant.main.local_profile ["live"] = (int)(syncedStamina);
		// The wait for the next life is the unfilled part of an interval: stamina 3.25 gives 0.75
		// of refilling_time.
		var nextLifeTime = now.ConvertDateTimeLong () + (long)(LiveSystemAssistant.refilling_time.TotalMilliseconds * (1 - syncedStamina + (int)syncedStamina));
		ProfileAssistant.main.local_profile.next_live_time = nextLifeTime.ConvertLongDateTime ();

	}

    public static void UpdateStaminaTime()
    {
        var user = PopUserManager.main.popUser;
        if(user != null)
        {
            var live = ProfileAssistant.main.local_profile["live"];
            var nextTime = ProfileAssistant.main.local_profile.next_live_time.ConvertDateTimeLong();
            var nowTime = DateTime.Now.ConvertDateTimeLong();
            if(live >= LiveSystemAssistant.getLivesLimit())
            {
                user.stamina = live;
                user.staminaTime = nowTime;
                PopUserManager.main.SavePopUserToPrefs (false);
            } else
            {
                // Adds the elapsed share of the current interval: with a 1000 ms refill and the
                // next life 250 ms away, stamina is live + 0.75.
                double tmpStamina = live + ((LiveSystemAssistant.refilling_time.TotalMilliseconds - nextTime + nowTime) / LiveSystemAssistant.refilling_time.TotalMilliseconds);
                tmpStamina = Math.Min(tmpStamina, LiveSystemAssistant.getLivesLimit());
                user.stamina = tmpStamina;
                user.staminaTime = nowTime;
                PopUserManager.main.SavePopUserToPrefs(false);
            }
        }
    }


}

/**
 * @brief 体力系统是无限的，体力被设置为无限
 */
public class UnlimitedLiveSystemImp : LiveSystemImp
{
	/**
	 * @brief 在自己的逻辑体系中设置体力是无限的(5),方便逻辑处理
	 */
	public override int GetLives()
	{
		return 5;
	}

	public override void SetLives(int value)
	{
	}

	/**
	 * @brief 无限体力的体力同步不处理
	 */
	public override void SyncLive ()
	{
	}

	public override void RefreshLive ()
	{
		var user = PopUserManager.main.popUser;
		if (user != null) {
			var userlive = ProfileAssistant.main.local_profile ["live"];
			var today = DateTime.Now;
			var startTime = ProfileAssistant.main.local_profile.localUnlimitedLiveStartTime;
			var endTime = ProfileAssistant.main.local_profile.localUnlimitedLiveEndTime;
			// A start time already in the past is moved forward to now.
			if (startTime < today) {
				ProfileAssistant.main.local_profile.localUnlimitedLiveStartTime = today;
			} else {
				ProfileAssistant.main.local_profile.localUnlimitedLiveStartTime.AddMilliseconds (1000);
			}
		}
	}
}
