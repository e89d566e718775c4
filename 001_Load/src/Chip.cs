// Base of every piece that sits in a board cell's chip place (cubes, bombs, CatBox…); parentSlot is the cell holding it.
using System;
using UnityEngine;

public class Chip : MonoBehaviour
{
	/// <summary>
	/// The colour names, indexed by colour; content names append them ("Cube" + "Red").
	/// </summary>
	public static readonly string[] chipTypes = { "Red", "Green", "Blue", "Yellow", "Purple", "Orange" };

	public int id;
	public string category;
	public bool canFreeze = true;
	public bool chainCrush = false;
	public bool destroyable = true;
	public bool destroying = false;
	public SlotForChip parentSlot;

	public virtual void DestroyChip(bool force = false, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The colour this chip's id stands for in the element table, or -1 for a chip without colour.
	/// </summary>
	public int GetColor()
	{
		PopSessionAssistant.PopElements element = PopSessionAssistant.GetElementData(id);
		if (element == null || !element.color || id <= element.levelEditorID)
		{
			return -1;
		}
		return id - element.levelEditorID - 1;
	}

	public ChipMatch GetChipMatch()
	{
		return GetComponent<ChipMatch>();
	}

	public void ParentRemove()
	{
		if (!parentSlot)
		{
			return;
		}
		if (parentSlot.chip == this)
		{
			parentSlot.chip = null;
		}
		parentSlot = null;
	}

	public void SetScore(int score)
	{
		PopSessionAssistant.main.score += score;
		ScoreBubble.Bubbling(score, transform.position);
	}

	public void Collect()
	{
		PopSessionAssistant.main.CollectElement(id);
	}

	/// <summary>
	/// Takes the chip off the board without a crush, counting it as collected when collect is set.
	/// </summary>
	public void HideChip(bool collect)
	{
		if (destroying)
		{
			return;
		}
		destroying = true;
		if (collect)
		{
			Collect();
		}
		ParentRemove();
		ContentAssistant.main.DestroyItem(gameObject);
	}
}
