// The teleport of a board cell: chips leaving it reappear at the cell whose teleport id is targetID.
using UnityEngine;

public class SlotTeleport : MonoBehaviour
{
	public int targetID;
}
