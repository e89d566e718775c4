// Board helpers: the sides of a cell with their offsets, rotation and mirror, cell ids, waiting, and scores.
using System;
using System.Collections;
using UnityEngine;

public class Utils
{
	/// <summary>
	/// Clockwise from Top, so one step of RotateSide turns 45 degrees clockwise.
	/// </summary>
	public static readonly Side[] allSides = { Side.Top, Side.TopRight, Side.Right, Side.BottomRight, Side.Bottom, Side.BottomLeft, Side.Left, Side.TopLeft };
	public static readonly Side[] straightSides = { Side.Top, Side.Right, Side.Bottom, Side.Left };

	public static Side RotateSide(Side side, int steps = 1)
	{
		int index = (Array.IndexOf(allSides, side) + steps) % allSides.Length;
		if (index < 0)
		{
			index += allSides.Length;
		}
		return allSides[index];
	}

	public static Side MirrorSide(Side side)
	{
		return RotateSide(side, allSides.Length / 2);
	}

	public static int SideOffsetX(Side side)
	{
		switch (side)
		{
			case Side.TopRight:
			case Side.Right:
			case Side.BottomRight:
				return 1;
			case Side.TopLeft:
			case Side.Left:
			case Side.BottomLeft:
				return -1;
		}
		return 0;
	}

	public static int SideOffsetY(Side side)
	{
		switch (side)
		{
			case Side.TopLeft:
			case Side.Top:
			case Side.TopRight:
				return 1;
			case Side.BottomLeft:
			case Side.Bottom:
			case Side.BottomRight:
				return -1;
		}
		return 0;
	}

	/// <summary>
	/// A cell id of the level data is its index y * width + x, with y counted from the top row;
	/// the position returned is on the board, where y counts from the bottom row.
	/// </summary>
	public static int2 ConvertIDtoPosition(int id)
	{
		int width = FieldAssistant.width;
		int height = FieldAssistant.height;
		return new int2(id % width, height - 1 - id / width);
	}

	/// <summary>
	/// Ends once Action has held true for longer than delay seconds in a row.
	/// </summary>
	public static IEnumerator WaitFor(Func<bool> Action, float delay)
	{
		float time = 0;
		while (time <= delay)
		{
			if (Action())
			{
				time += Time.unscaledDeltaTime;
			}
			else
			{
				time = 0;
			}
			yield return 0;
		}
	}

	public static int getScore(int chipCount)
	{
		return chipCount * 10;
	}
}
