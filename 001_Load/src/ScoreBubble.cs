// The score that rises from the board where points were won.
using System;
using UnityEngine;

public class ScoreBubble : MonoBehaviour
{
	public static void Bubbling(int score, Vector3 position)
	{
		throw new NotImplementedException();
	}
}
