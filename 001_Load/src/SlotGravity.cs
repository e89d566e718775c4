// The direction chips fall in from a board cell; Reshading works out the board's falling paths again.
using System;
using UnityEngine;

public class SlotGravity : MonoBehaviour
{
	public Side gravityDirection = Side.Bottom;

	public static void Reshading()
	{
		throw new NotImplementedException();
	}
}
