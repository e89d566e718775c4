/*
 * Coroutine-driven board-wide blast: once the chip lands in a slot and the session allows
 * matching, it plays its animation, crushes its own slot, then crushes every other slot on the
 * board and scores by how many matchable chips were hit. It raises the session crush and matching
 * counters while it runs, and lowers them at the end before restarting gravity and destroying
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PopFish;

public class ColorColorMixEffect : BombMixEffect {
    
	UnityEngine.Animation anim;
	
	bool mMatching = false;

	public float firstInterval = 1.5f;
	public float animationInterval;
	public float endInterval = 1.0f;
	
	/// <summary>
	/// Changes the shared matching counter only on a real transition, so setting the same value
	/// twice never counts twice.
	/// </summary>
	bool matching {
		get {
			return mMatching;
		}
		set {
			if (value == mMatching) return;
			mMatching = value;

			if (mMatching)
				PopSessionAssistant.main.matching++;
			else
				PopSessionAssistant.main.matching--;
		}
	}

	void Start()
    {
		anim = GetComponent<UnityEngine.Animation>();
		StartCoroutine(MixEffect());
	}
	
	IEnumerator MixEffect() {
		
		yield return 0;
		
		Chip chip = GetComponent<Chip>();
		
		while (chip.parentSlot == null)
			yield return 0;

		transform.position = chip.parentSlot.transform.position;
		
		while (!PopSessionAssistant.main.CanIMatch())
			yield return 0;

		yield return new WaitForSeconds(animationInterval);

		anim.Play("MagicCubeMagicCube");
        PopSessionAssistant.main.crush++;
        matching = true;
		
		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;

		if (hasChangedGravity) 
			chip.parentSlot.slot.gravity = true;
        
		yield return new WaitForSeconds(firstInterval);

		chip.ParentRemove();
		FieldAssistant.main.SlotCrush(sx, sy, false);
		
		int width = LevelProfile.main.width;
		int height = LevelProfile.main.height;

		// Starts at 1 for the cube itself; for example, three matchable chips elsewhere give 4,
		// which is passed to Utils.getScore.
		int chipCount = 1;
		
		for (int x = 0; x < width; x++)
		for (int y = 0; y < height; y++) {
			if (x == sx && y == sy) continue;

			// Checked before Crush, because crushing first would empty the slot and its chip would
			// go uncounted.
			if (canGetScore(x, y))
				chipCount++;
            Crush(x, y);
		}
		int score = Utils.getScore(chipCount);

		chip.SetScore(score);

		yield return new WaitForSeconds(endInterval);
		
		matching = false;
		
		PopSessionAssistant.main.StartTeleportGravity();
		PopSessionAssistant.main.crush--;
		
		destroingLock = false;
		
		ContentAssistant.main.DestroyItem(gameObject);
    }
    public static void Crush(int x, int y)
    {
        PopFish.Slot s = PopFish.Slot.GetSlot(x, y);

        if (s) FieldAssistant.main.SlotCrush(x, y, false);
    }
    public static bool canGetScore(int x, int y) 
	{
		bool result = false;
		
		PopFish.Slot s = PopFish.Slot.GetSlot(x, y);
		
		if (s && s.GetChip() && s.GetChip().GetChipMatch())
			result = true;
		
		return result;
	}
}
