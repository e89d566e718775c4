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
		// Children are shown if any listed target is among the current level's targets. With no
		// level loaded, they are all hidden.
		foreach (var target1 in visibleMask)
		{
			foreach (var target2 in LevelProfile.main.targets)
			{
				if (target1 == target2)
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
