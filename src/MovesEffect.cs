/*
 * Warns about few remaining moves: a coroutine started on enable re-checks the moves count each
 * time the session's click counter rises, then plays a jump clip or resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovesEffect : MonoBehaviour 
{
	public Animation animation;
	public GameObject image;

	void Awake()
	{
		// Replaces any Animation set in the inspector with the one on this object.
		animation = GetComponent<Animation>();
	}
	
	void OnEnable()
	{
		StartCoroutine(CheckMoves());
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator CheckMoves()
	{
		if (animation == null)
		{
			yield break;
		}

		UpdateAnimation();
		int last_clickEvent = PopSessionAssistant.main.clickEvent;

		while (true)
		{
			// Waits until PopSessionAssistant.main.clickEvent exceeds the last value seen, then
			// records the new value so each rise triggers one update.
			yield return StartCoroutine(Utils.WaitFor(() =>
			{
				return PopSessionAssistant.main.clickEvent > last_clickEvent;
			}, 0.1f));
			
			last_clickEvent = PopSessionAssistant.main.clickEvent;
			UpdateAnimation();
		}
	}

	void UpdateAnimation()
	{
		int moves = PopSessionAssistant.main.movesCount;
		bool isPlaying = PopSessionAssistant.main.isPlaying;
		if (isPlaying)
		{
			// Five or fewer moves play LimitedJump5 and six to ten play LimitedJump10; more than
			// ten, or no active play, reset LimitedJump10 to its first frame and hide the image.
			if (moves <= 5)
			{	
				if (animation != null && animation.GetClip("LimitedJump5") != null)
				{
					animation.Play("LimitedJump5");
				}
				if (image != null)
				{
					image.SetActive(true);
				}
			}
			else if (moves <= 10)
			{
				if (animation != null && animation.GetClip("LimitedJump10") != null)
				{
					animation.Play("LimitedJump10");
				}
				if (image != null)
				{
					image.SetActive(true);
				}
			}
			else
			{
				if (animation != null)
				{
					animation.Stop();
					animation["LimitedJump10"].time = 0;
					animation.Sample();
					animation.Stop();
				}
				if (image != null)
				{
					image.SetActive(false);
				}
			}
		}
		else
		{
			if (animation != null)
			{
				animation.Stop();
				animation["LimitedJump10"].time = 0;
				animation.Sample();
				animation.Stop();
			}
			if (image != null)
			{
				image.SetActive(false);
			}
		}
	}
}
