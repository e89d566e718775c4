// The part of a board cell that holds its chip (set through Slot.SetChip).
using UnityEngine;
using PopFish;

public class SlotForChip : MonoBehaviour
{
	public Chip chip;
	public Slot slot;

	void Awake()
	{
		slot = GetComponent<Slot>();
	}
}
