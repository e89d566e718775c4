/*
 * A multi-level chip that loses one level on each forced destroy call, swapping its sprite, and is
 * removed once its level reaches zero. During its short removal coroutine it raises the session's
 * shared matching counter through the matching property. A level of zero at Start removes it at
 * once with a fly-to-target animation. Initialize must run first so the sprite renderer is cached
 * before a hit changes the sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CatBox : Chip {

	bool mMatching = false;
	public bool matching
	{
		get {
			return mMatching;
		}
		set {
			// Unchanged values are skipped so that repeated sets change the shared counter only
			// once.
			if (value == mMatching) {
				return;
			}

			mMatching = value;

			if (mMatching) {
				PopSessionAssistant.main.matching++;
			}
			else {
				PopSessionAssistant.main.matching--;
			}
		}
	}

	private SpriteRenderer sprite;
	public Sprite[] sprites;
	public List<GameObject> crushEffects;

	public void PlayGenerate()
	{
		foreach (var e in crushEffects) {
			GameObject go = GameObject.Instantiate (e);
			go.transform.position = transform.position;
		}
	}

	public int level = 2;
	// Use this for initialization
	void Start () {
		if (level == 0) {
			PopSessionAssistant.CrushAnimation ani = new PopSessionAssistant.CrushAnimation ();
			ani.animationType = PopSessionAssistant.CrushAnimation.AnmationType.FlyToTarget;
			DestroyChip (true, -1, ani);
		}
	}

	override public void DestroyChip (bool force = false, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null) {

		if (destroyable == false) {
			return;
		}

		if (destroying == true) {
			return;
		}

		if (force) {
			level--;
			if (level > 0) {
				// Sprites are indexed by level minus one; for example, level 3 hit once becomes 2
				// and shows sprites[1].
				sprite.sprite = sprites [level - 1];
			}
			else
			{
				destroying = true;
				AudioAssistant.Shot ("Dragon");
				if (ani == null)
				{
					ani = new PopSessionAssistant.CrushAnimation();
				}

				if (ani != null)
				{
					switch(ani.animationType)
					{
					case PopSessionAssistant.CrushAnimation.AnmationType.None:
						// The None animation flies to the target only while that target still
						// needs items.
						if (PopSessionAssistant.main.IsTargetNotFinished(id))
							AnimationAssistant.main.FlyToTarget (gameObject, id, ani.delayTime);
						break;
					case PopSessionAssistant.CrushAnimation.AnmationType.FlyToTarget:
						AnimationAssistant.main.FlyToTarget (gameObject, id, ani.delayTime);
						break;
					case PopSessionAssistant.CrushAnimation.AnmationType.Combine:
						TargetElement.RefreshAll ();
						break;
					case PopSessionAssistant.CrushAnimation.AnmationType.NoneAni:
						TargetElement.RefreshAll ();
						break;
					}
				}
				Collect ();
				StartCoroutine (DestroyChipFunction ());
			}
		} else {
			destroying = true;
			StartCoroutine (DestroyChipFunction ());
		}
	}


	IEnumerator DestroyChipFunction()
	{
		matching = true;
		yield return new WaitForSeconds (0.1f);
		TargetElement.RefreshAll ();
		matching = false;
		ParentRemove ();
		ContentAssistant.main.DestroyItem (gameObject);
	}

	public bool isMatch(CatBox b)
	{
		if (level == b.level) {
			return true;
		}
		return false;
	}

	public void Initialize()
	{
		if (level > 0) {
			sprite = transform.FindChild ("Chip").GetComponent<SpriteRenderer> ();
			sprite.sprite = sprites [level - 1];
		}
	}

}
