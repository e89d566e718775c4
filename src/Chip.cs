// Base of every piece that sits in a board cell's chip place (cubes, bombs, CatBox…); parentSlot is the cell holding it.
using System.Collections;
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

	// Seconds a crushed chip stays in its cell before it leaves the board.
	const float CrushTime = 0.1f;

	/// <summary>
	/// Crushes the chip: it counts as collected, flies to its goal as ani says (None: only while the
	/// goal is unfinished), and leaves its cell after a short crush, counted in the session's matching
	/// meanwhile.
	/// </summary>
	public virtual void DestroyChip(bool force = false, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null)
	{
		if (!destroyable || destroying)
		{
			return;
		}
		destroying = true;
		if (ani == null)
		{
			ani = new PopSessionAssistant.CrushAnimation();
		}
		PopSessionAssistant.CrushAnimation.AnmationType type = ani.animationType;
		if (type == PopSessionAssistant.CrushAnimation.AnmationType.FlyToTarget || type == PopSessionAssistant.CrushAnimation.AnmationType.None && PopSessionAssistant.main.IsTargetNotFinished(id))
		{
			AnimationAssistant.main.FlyToTarget(gameObject, id, ani.delayTime);
		}
		else if (type != PopSessionAssistant.CrushAnimation.AnmationType.None)
		{
			TargetElement.RefreshAll();
		}
		Collect();
		StartCoroutine(Crushing());
	}

	IEnumerator Crushing()
	{
		DestroyCube cube = GetComponent<DestroyCube>();
		if (cube)
		{
			cube.matching = true;
		}
		else
		{
			PopSessionAssistant.main.matching++;
		}
		yield return new WaitForSeconds(CrushTime);
		if (cube)
		{
			cube.matching = false;
		}
		else
		{
			PopSessionAssistant.main.matching--;
		}
		ParentRemove();
		ContentAssistant.main.DestroyItem(gameObject);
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
