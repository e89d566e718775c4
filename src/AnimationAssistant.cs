// The board's fly-away animations: crushed elements flying to their level target or to a point.
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class AnimationAssistant : MonoBehaviour
{
	public static AnimationAssistant main;

	// Seconds an element takes to fly.
	const float FlyTime = 0.4f;

	void Awake()
	{
		main = this;
	}

	/// <summary>
	/// A picture of the element (which leaves the board itself) flies, after delay, to the element of
	/// the targets bar that counts id; there the bar's labels refresh.
	/// </summary>
	public void FlyToTarget(GameObject element, int id, float delay)
	{
		TargetElement target = null;
		foreach (GameObject item in PopSessionAssistant.main.targets)
		{
			TargetElement te = item ? item.GetComponent<TargetElement>() : null;
			if (te && PopSessionAssistant.Covers(te.sessionTarget.elementId, te.sessionTarget.isGroup, id))
			{
				target = te;
			}
		}
		GameObject picture = new GameObject(element.name + "Fly");
		picture.transform.position = element.transform.position;
		SpriteRenderer sprite = element.GetComponentInChildren<SpriteRenderer>();
		if (sprite)
		{
			picture.AddComponent<SpriteRenderer>().sprite = sprite.sprite;
		}
		StartCoroutine(Fly(picture, target, delay));
	}

	IEnumerator Fly(GameObject picture, TargetElement target, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (target)
		{
			picture.transform.DOMove(target.transform.position, FlyTime);
			yield return new WaitForSeconds(FlyTime);
			if (target)
			{
				target.playTargetReach();
			}
		}
		Destroy(picture);
		TargetElement.RefreshAll();
	}

	/// <summary>
	/// The element flies to a point of the board (e.g. into a booster).
	/// </summary>
	public void FlyToPos(GameObject element, Vector3 position)
	{
		element.transform.DOMove(position, FlyTime);
	}
}
