/*
 * On enable, finds the first active MiniMap whose level range contains the current level and
 * scrolls the content so that map lines up vertically with the view point; if none matches,
 * nothing moves.
 */
using UnityEngine;

public class MiniMapLocator : MonoBehaviour
{
	public Transform viewPointTransform;
	public Transform contentTransform;
	
	void OnEnable()
	{
		int currentLevel = HouseManager.main.GetMainHouse().GetCurrentLevel();
		foreach (MiniMap miniMap in contentTransform.GetComponentsInChildren<MiniMap>())
		{
			if (miniMap.startLevel <= currentLevel && miniMap.endLevel >= currentLevel)
			{
				CenterToSelected(miniMap.gameObject);
				break;
			}
		}
	}

	void CenterToSelected(GameObject selected)
	{
		// Center
		RectTransform selectedRect = selected.GetComponent<RectTransform>();

		var maskCenter = viewPointTransform.position;
		Debug.Log("Mask Center Pos: " + maskCenter);
		var itemCenter = selectedRect.position;
		Debug.Log("Item Center Pos: " + itemCenter);
		// Only the world-space vertical gap is applied; x and z are zeroed so horizontal placement
		// stays.
		var diff = maskCenter - itemCenter;
		diff.z = 0;
		diff.x = 0;
		contentTransform.position = contentTransform.position + diff;
	}
}
