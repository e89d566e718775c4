// Finds the map's level buttons and palaces, which HouseMapPathCreate names by level number.
using UnityEngine;

public class HouseMapPlayerPath : MonoBehaviour
{
	public Transform buttonContent;
	public Transform palaceContent;

	public Transform GetLevelButton(int level)
	{
		return buttonContent.FindChild(level.ToString());
	}

	public Transform GetPalaceTransform(int level)
	{
		return palaceContent.FindChild(level.ToString());
	}
}
