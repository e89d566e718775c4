// The ranking list's scroll view, brought to the player's own row; GetTime is the clock, in milliseconds, that the panels throttle their queries by.
using System;
using UnityEngine;

public class ScoreScroll : MonoBehaviour
{
	// The list's content and the height of a row, as the scene set them.
	[SerializeField]
	RectTransform content;
	[SerializeField]
	float itemHeight = 100f;

	public static long GetTime()
	{
		return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
	}

	/// <summary>
	/// count rows; myPosition is the player's row (-1 when absent: the list stays at its top).
	/// </summary>
	public void Init(int count, int myPosition)
	{
		content.sizeDelta = new Vector2(content.sizeDelta.x, count * itemHeight);
		int top = Math.Max(0, Math.Min(myPosition, count - 1));
		content.anchoredPosition = new Vector2(content.anchoredPosition.x, top * itemHeight);
	}
}
