// Base of the blocks that lie over a board cell (Ice, Toaster, WindMill, Block, BowlingHouseSub); slot is the cell.
using System;
using UnityEngine;
using PopFish;

public abstract class BlockInterface : MonoBehaviour
{
	public int id;
	public Slot slot;

	public event Action<int> CollectEvent;

	public abstract void Initialize();

	public abstract bool CanBlockCrush(bool force, int colorType);

	public abstract void BlockCrush(bool force, int colorType, PopSessionAssistant.CrushAnimation ani = null);

	public abstract bool CanBeCrushedByNearSlot();

	public abstract bool CanBeTargetedByCrushItem();

	/// <summary>
	/// Counts this block as collected: through CollectEvent when something listens to it (a
	/// TargetInterface counting for its own goal), otherwise under its id.
	/// </summary>
	public void Collect()
	{
		if (CollectEvent != null)
		{
			CollectEvent(id);
		}
		else
		{
			PopSessionAssistant.main.CollectElement(id);
		}
	}
}
