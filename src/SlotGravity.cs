// The direction chips fall in from a board cell; Reshading works out the board's falling paths again.
using System;
using UnityEngine;
using PopFish;

public class SlotGravity : MonoBehaviour
{
	public Side gravityDirection = Side.Bottom;

	// The cell whose chip falls into this one: the neighbour (no wall between) whose gravity points
	// here, or a teleport's entrance that leads here.
	[NonSerialized] internal Slot from;

	/// <summary>
	/// A chip falls from a cell to its neighbour on the gravity side; where there is none, a teleport
	/// (SlotTeleport.targetID, the id of a cell of the level data) takes it to its target cell.
	/// </summary>
	public static void Reshading()
	{
		foreach (Slot slot in Slot.all.Values)
		{
			slot.slotGravity.from = null;
		}
		foreach (Slot slot in Slot.all.Values)
		{
			Slot to = slot[slot.slotGravity.gravityDirection];
			if (!to && slot.slotTeleport.targetID > 0)
			{
				int2 target = Utils.ConvertIDtoPosition(slot.slotTeleport.targetID);
				to = Slot.GetSlot(target.x, target.y);
			}
			if (to && !to.slotGravity.from)
			{
				to.slotGravity.from = slot;
			}
		}
	}
}
