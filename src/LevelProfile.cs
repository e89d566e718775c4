// One level's data: board size, layers, colour weights, limitation, targets and star scores; LevelProfile.main is the level being played.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each layer is a flat array of width * height cells, row by row from the top row of the board
/// (index y * width + x). A layer that is missing or shorter reads as empty. wallV at (x, y) is
/// the wall right of cell (x, y); wallH at (x, y) is the wall below cell (x, y).
/// </summary>
[Serializable]
public class LevelProfile
{
	public static LevelProfile main;

	public int level;
	public int levelReplace;

	public int width = 9;
	public int height = 9;

	public Limitation limitation;
	public List<FieldTarget> targets = new List<FieldTarget>();

	public int firstStarScore;
	public int secondStarScore;
	public int thirdStarScore;

	public int chipCount;
	public int realChipColorCount;
	public int[] colorInitWeights;
	public int[] chipWeights;
	public int[] chipTurnFilters;
	public bool easy;
	public int[] chipWeightsEasy;
	public int[] chipTurnFiltersEasy;
	public bool lightCubeSpecialWeights;
	public int[] lightCubeWeights;
	public bool magicHatSpecialWeights;
	public int[] magicHatWeights;
	public bool useGenerator2;
	public int[] generator2ChipWeights;
	public int timeBombCountDown;

	[SerializeField] bool[] slot;
	[SerializeField] int[] generator;
	[SerializeField] int[] specialGenerator;
	[SerializeField] bool[] toyExit;
	[SerializeField] int[] teleport;
	[SerializeField] int[] mutiple;
	[SerializeField] int[] gravity;
	[SerializeField] int[] chip;
	[SerializeField] int[] powerup;
	[SerializeField] int[] block;
	[SerializeField] int[] appendix;
	[SerializeField] bool[] wallV;
	[SerializeField] bool[] wallH;
	// The level's goals (shown by the targets bars and counted by the session), and the moves (or
	// seconds, for a Time limitation) the player has.
	[SerializeField] List<PopSessionAssistant.SessionTarget> goals = new List<PopSessionAssistant.SessionTarget>();
	[SerializeField] internal int moves;

	T Read<T>(T[] layer, int x, int y)
	{
		if (layer == null || x < 0 || x >= width || y < 0 || y >= height)
		{
			return default(T);
		}
		int index = y * width + x;
		if (index >= layer.Length)
		{
			return default(T);
		}
		return layer[index];
	}

	public bool GetSlot(int x, int y) { return Read(slot, x, y); }
	public int GetGenerator(int x, int y) { return Read(generator, x, y); }
	public int GetSpecialGenerator(int x, int y) { return Read(specialGenerator, x, y); }
	public bool GetToyExit(int x, int y) { return Read(toyExit, x, y); }
	public int GetTeleport(int x, int y) { return Read(teleport, x, y); }
	public int GetMutiple(int x, int y) { return Read(mutiple, x, y); }
	public int GetGravity(int x, int y) { return Read(gravity, x, y); }
	public int GetChip(int x, int y) { return Read(chip, x, y); }
	public int GetPowerup(int x, int y) { return Read(powerup, x, y); }
	public int GetBlock(int x, int y) { return Read(block, x, y); }
	public int GetAppendix(int x, int y) { return Read(appendix, x, y); }
	public bool GetWallV(int x, int y) { return Read(wallV, x, y); }
	public bool GetWallH(int x, int y) { return Read(wallH, x, y); }

	/// <summary>
	/// How many cells of the level data hold elementId, or any id of its element when isGroup;
	/// chips and powerups are read from their own layers.
	/// </summary>
	public int GetLevelElementNum(int elementId, bool isGroup)
	{
		PopSessionAssistant.PopElements elementData = PopSessionAssistant.GetElementData(elementId);
		if (elementData == null)
		{
			return 0;
		}
		int num = 0;
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				if (!GetSlot(x, y))
				{
					continue;
				}
				int id = 0;
				switch (elementData.category)
				{
					case ElementCategory.Chips:
						id = GetChip(x, y);
						break;
					case ElementCategory.PowerUps:
						id = GetPowerup(x, y);
						break;
					case ElementCategory.Blocks:
						id = GetBlock(x, y);
						break;
					case ElementCategory.Appendixes:
						id = GetAppendix(x, y);
						break;
				}
				if (isGroup ? (id >= elementData.levelEditorID && id < elementData.levelEditorID + elementData.subTypes) : id == elementId)
				{
					num++;
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Fresh copies of the level's goals, so that the bar (in game or on the start and end pages) and
	/// the session can hold them without touching the level.
	/// </summary>
	public List<PopSessionAssistant.SessionTarget> GenerateTargets(bool inGame)
	{
		return goals.ConvertAll(goal => new PopSessionAssistant.SessionTarget { elementId = goal.elementId, isGroup = goal.isGroup, requireNum = goal.requireNum });
	}

	/// <summary>
	/// A copy whose numbers can change without touching this profile; the layers and weight tables
	/// are shared.
	/// </summary>
	public LevelProfile GetClone()
	{
		LevelProfile clone = (LevelProfile)MemberwiseClone();
		clone.targets = new List<FieldTarget>(targets);
		return clone;
	}
}
