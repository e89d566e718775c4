// The lightning drawn from a colour bomb to each chip it reaches.
using System;
using UnityEngine;

public class Lightning : MonoBehaviour
{
	public static void CreateLightning(int count, Transform start, Transform end, Color color)
	{
		throw new NotImplementedException();
	}
}
