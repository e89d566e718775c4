// Marks a board cell that drops in a special chip; generatorChipType is the kind of chip it drops.
using UnityEngine;

public class SlotSpecialGenerator : MonoBehaviour
{
	public int generatorChipType;
}
