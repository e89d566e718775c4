/*
 * Holds one event's local state: its id, time window, levels, progress, collected rewards and
 * rewards per level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalEventUserData 
{
	public int eventId;	
	public DateTime startTime;
	public DateTime endTime;
	public List<int> levels;
	public int progress;
	public List<int> rewardCollect;
	public EventUserDataType eventType;
	public Dictionary<int, List<GameItemWithNum>> levelRewards;
	/// <summary>
	/// Activity is explicitly 1, so TreeHouse is 2.
	/// </summary>
	public enum EventUserDataType{
		Activity = 1,
		TreeHouse,
	}

    /// <summary>
    /// The copy shares the same levels, rewardCollect and levelRewards objects, so editing those
    /// collections changes both instances.
    /// </summary>
    public LocalEventUserData GetClone()
    {
        return new LocalEventUserData() {
            eventId = this.eventId,
            startTime = this.startTime,
            endTime = this.endTime,
            levels = this.levels,
            progress = this.progress,
            rewardCollect = this.rewardCollect,
            eventType = this.eventType,
            levelRewards = this.levelRewards
        };
    }
	
}
