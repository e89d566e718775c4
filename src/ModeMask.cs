/*
 * Shows its children only when LevelProfile.main's targets include at least one listed
 * FieldTarget, and hides them when no level profile exists.
 */
using UnityEngine;

public class ModeMask : MonoBehaviour {

	public FieldTarget[] visibleMask;
	
	void OnEnable () {
		Refresh();
	}
	
	void Refresh()
	{
		if (LevelProfile.main == null)
		{
			SetVisible(false);
			return;
		}

		bool visible = false;
		foreach (var mask in visibleMask)
		{
			foreach (var target in LevelProfile.main.targets)
			{
				if (mask == target)
				{
					visible = true;
					break;
				}
			}
		}
			
		SetVisible(visible);
	}
	
	void SetVisible(bool v)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(v);
		}
	}
}
