// Base of the appendixes that lie on top of a board cell (Bubble, Cage, Fence); slot is the cell.
using UnityEngine;
using PopFish;

public abstract class AppendixInterface : MonoBehaviour
{
	public int id;
	public Slot slot;

	/// <summary>
	/// nearCrush: the hit comes from a crush in a neighbouring cell. gravity: the cell may take
	/// falling chips again afterwards.
	/// </summary>
	public abstract void AppendixCrush(bool force, bool nearCrush, int colorType, PopSessionAssistant.CrushAnimation ani, bool gravity);

	public abstract bool CanAppendixCrush(bool force, bool nearCrush, int colorType);

	/// <summary>
	/// True when colour effects (colour bombs, the bucket) must leave the cell alone.
	/// </summary>
	public abstract bool ProtectColor();

	/// <summary>
	/// True when a hit on the cell crushes this appendix instead of the block and chip under it.
	/// </summary>
	public abstract bool ProtectInnerElement();

	// The appendix breaks: it flies to its goal while the goal is open, counts as collected and leaves
	// the cell, whose chip may then fall again (with gravity, where no block holds the cell).
	protected void Crushed(PopSessionAssistant.CrushAnimation ani, bool gravity)
	{
		if (PopSessionAssistant.main.IsTargetNotFinished(id))
		{
			AnimationAssistant.main.FlyToTarget(gameObject, id, ani != null ? ani.delayTime : 0f);
		}
		PopSessionAssistant.main.CollectElement(id);
		slot.SetAppendix(null);
		if (gravity && !slot.GetBlock())
		{
			slot.gravity = true;
		}
		ContentAssistant.main.DestroyItem(gameObject);
	}
}
