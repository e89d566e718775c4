// A UI panel that pages show and hide: it belongs to the pages named in pages, and plays its show/hide clip on its Animation (one frame where it has none); uiAnimation counts the panel animations still running, and callers wait for it to reach 0.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPanel : MonoBehaviour
{
	public static int uiAnimation = 0;

	// The pages this panel belongs to, its own first: the others only keep it shown under them (as the
	// waiting sign keeps the page that raised it). A panel of no page is left as it is when the page changes.
	public List<string> pages = new List<string>();
	// The clips of this object's Animation played when the panel shows and hides.
	public string show = "Show";
	public string hide = "Hide";

	bool animating;
	bool target;
	Coroutine routine;

	// Whether the panel is shown, or is being shown, once its running animation ends.
	public bool visible {
		get { return animating ? target : gameObject.activeSelf; }
	}

	public void SetVisible(bool value, bool immediate)
	{
		if (visible == value) {
			if (immediate)
				Finish();
			return;
		}
		Cancel();
		if (value)
			gameObject.SetActive(true);
		if (immediate || !gameObject.activeInHierarchy) {
			gameObject.SetActive(value);
			return;
		}
		target = value;
		animating = true;
		uiAnimation++;
		routine = StartCoroutine(PlayRoutine(value ? show : hide));
	}

	// Ends the running animation now, with the panel as that animation would leave it.
	public void Finish()
	{
		if (!animating)
			return;
		Cancel();
		if (!target)
			gameObject.SetActive(false);
	}

	void Cancel()
	{
		if (!animating)
			return;
		animating = false;
		uiAnimation--;
		if (routine != null)
			StopCoroutine(routine);
		routine = null;
		Animation anim = GetComponent<Animation>();
		if (anim != null)
			anim.Stop();
	}

	IEnumerator PlayRoutine(string clip)
	{
		Animation anim = GetComponent<Animation>();
		if (anim != null && !string.IsNullOrEmpty(clip) && anim[clip] != null && anim.Play(clip)) {
			yield return 0;
			while (anim.isPlaying)
				yield return 0;
		} else {
			yield return 0;
		}
		animating = false;
		uiAnimation--;
		routine = null;
		if (!target)
			gameObject.SetActive(false);
	}

	void OnDisable()
	{
		// Deactivated from outside while animating: the animation will not end by itself.
		if (animating) {
			animating = false;
			uiAnimation--;
			routine = null;
		}
	}
}
