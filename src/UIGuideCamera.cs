// The camera of the guide overlay above the board: active while the field is shown.
using UnityEngine;

public class UIGuideCamera : MonoBehaviour
{
	public static UIGuideCamera main;

	void Awake()
	{
		main = this;
	}

	public void ShowField()
	{
		gameObject.SetActive(true);
	}

	public void HideField()
	{
		gameObject.SetActive(false);
	}
}
