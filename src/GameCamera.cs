// The board's camera: shows the field when a level starts and hides it when the level ends; playing is true while the field is shown.
using System.Collections;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public static GameCamera main;

	[HideInInspector] public bool playing = false;

	void Awake()
	{
		main = this;
	}

	public void ShowField()
	{
		playing = true;
	}

	public void HideField()
	{
		StartCoroutine(HideFieldRoutine());
	}

	public IEnumerator HideFieldRoutine()
	{
		playing = false;
		yield return 0;
	}
}
