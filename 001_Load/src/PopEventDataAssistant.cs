// Holds the player's timed events (the activity and the tree house) and finds one by its type.
using System.Collections.Generic;
using UnityEngine;

public class PopEventDataAssistant : MonoBehaviour
{
	public static PopEventDataAssistant main;

	public List<LocalEventUserData> events = new List<LocalEventUserData>();

	void Awake()
	{
		main = this;
	}

	public LocalEventUserData GetEventByType(LocalEventUserData.EventUserDataType type)
	{
		return events.Find(x => x.eventType == type);
	}
}
