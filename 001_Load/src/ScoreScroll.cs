// The ranking list's scroll view, brought to the player's own row; GetTime is the clock, in milliseconds, that the panels throttle their queries by.
using System;
using UnityEngine;

public class ScoreScroll : MonoBehaviour
{
	public static long GetTime()
	{
		return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
	}

	public void Init(int count, int myPosition)
	{
		throw new NotImplementedException();
	}
}
