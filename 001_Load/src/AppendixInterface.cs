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
}
