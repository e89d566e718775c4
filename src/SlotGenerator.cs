// Marks a board cell that drops new chips in; generatorType picks the colour table (2 = the level's second generator table).
using UnityEngine;

public class SlotGenerator : MonoBehaviour
{
	public int generatorType;
}
