// The player's figure on the house map: walks from one level button to the next, or by way of a section's palace,
// a tween a stretch, and calls back when it arrives.
using System;
using DG.Tweening;
using UnityEngine;

public class HouseMapPlayer : MonoBehaviour
{
	// Seconds the walk of one stretch takes.
	public float stepTime = 0.5f;

	public void Move(Transform from, Transform to, Action callback)
	{
		Move(from, to, callback, true);
	}

	// followPath: the walk starts at from; otherwise it starts where the player stands.
	public void Move(Transform from, Transform to, Action callback, bool followPath)
	{
		if (followPath)
			transform.position = from.position;
		Walk(callback, to);
	}

	public void MoveToPalace(LevelButton button, Transform from, Transform palace, Transform to, Action callback)
	{
		transform.position = from.position;
		Walk(callback, palace, to);
	}

	void Walk(Action callback, params Transform[] stops)
	{
		Sequence sequence = DOTween.Sequence();
		foreach (Transform stop in stops)
			sequence.Append(transform.DOMove(stop.position, stepTime));
		sequence.OnComplete(() => {
			if (callback != null)
				callback();
		});
	}
}
