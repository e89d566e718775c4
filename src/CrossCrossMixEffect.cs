/*
 * Cross bomb mixed with a cross bomb: once the chip has a slot and matching is allowed, it plays
 * its animation, crushes its own slot, then sweeps outward along its row and column one cell per
 * crushInterval, scoring the row and column separately. The matching property keeps the shared
 * counter in step, and the object is destroyed only after its animation has stopped playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PopFish;

public class CrossCrossMixEffect : BombMixEffect {

	bool mMatching = false;
	
	public float animationInterval;
	public float firstInterval;
	public float crushInterval = 0.1f;
	
	bool matching {
		get {
			return mMatching;
		}
		set {
			if (value == mMatching) return;
			mMatching = value;
			
			if (mMatching)
				PopSessionAssistant.main.matching++;
			else PopSessionAssistant.main.matching--;
			
		}
	}
    void Start()
    {
		StartCoroutine(MixEffect());
	}
	
	IEnumerator MixEffect() {
		yield return 0;
		
		Chip chip = GetComponent<Chip>();
		UnityEngine.Animation anim = GetComponent<UnityEngine.Animation>();

		while (chip.parentSlot == null)
			yield return 0;
			
		transform.position = chip.parentSlot.transform.position;
        
        while (!PopSessionAssistant.main.CanIMatch())
            yield return 0;
        
		yield return new WaitForSeconds(animationInterval);
		
		PopSessionAssistant.main.crush++;
		matching = true;
		
		anim.Play("MissleMissle");
		AudioAssistant.Shot("CrossBombCrush");

		int sx = chip.parentSlot.slot.x;
		int sy = chip.parentSlot.slot.y;
		
		if (hasChangedGravity) 
			chip.parentSlot.slot.gravity = true;

		yield return new WaitForSeconds(firstInterval);
		
		chip.ParentRemove();
		FieldAssistant.main.SlotCrush(sx, sy, false);

		int width = LevelProfile.main.width;
		int height = LevelProfile.main.height;
		
		// Each axis starts at 1 for the bomb itself and is scored on its own, which gives two
		// SetScore calls.
		int chipCountX = 1;
		int chipCountY = 1;
		
		int crushLeftX = sx - 1;
		int crushRightX = sx + 1;
		int crushDownY = sy - 1;
		int crushUpY = sy + 1;
		
		// All four fronts move one step per pass, and the loop ends once every front is off the
		// board. For example, with width 5, height 4, sx 1 and sy 3, the right front visits 2, 3,
		// 4 and the down front 2, 1, 0, so three passes crush cells before the fourth breaks.
		while (true) {
			if (crushLeftX < 0 && crushRightX >= width && crushDownY < 0 && crushUpY >= height)
				break;
			
			if (crushLeftX >= 0) {
				if (canGetScore(crushLeftX, sy))
					chipCountX++;
                Crush(crushLeftX, sy);
			}
			if (crushRightX < width) {
				if (canGetScore(crushRightX, sy))
					chipCountX++;
                Crush(crushRightX, sy);
			}
			if (crushDownY >= 0) {
				if (canGetScore(sx, crushDownY))
					chipCountY++;
                Crush(sx, crushDownY);
			}
			if (crushUpY < height) {
				if (canGetScore(sx, crushUpY))
					chipCountY++;

                Crush(sx, crushUpY);
			}
			
			crushLeftX--;
			crushRightX++;
			crushDownY--;
			crushUpY++;
			
			// Fronts already off the board are skipped by their bounds checks, so the shorter axis
			// stops early while the longer one keeps going.
			yield return new WaitForSeconds(crushInterval);
		}
		
		int score = Utils.getScore(chipCountX);
        chip.SetScore(score);
        score = Utils.getScore(chipCountY);
        chip.SetScore(score);
        


		yield return new WaitForSeconds(0.1f);

		matching = false;
		PopSessionAssistant.main.StartTeleportGravity();
        PopSessionAssistant.main.crush--;

        destroingLock = false;
		while (anim.isPlaying) yield return 0;
        ContentAssistant.main.DestroyItem(gameObject);
    }

    public static void Crush(int x, int y)
    {
        PopFish.Slot s = PopFish.Slot.GetSlot(x, y);

        if (s) FieldAssistant.main.SlotCrush(x, y, false);
    }
    public static bool canGetScore(int x, int y) {
		bool result = false;
		
		PopFish.Slot s = PopFish.Slot.GetSlot(x, y);
		
		if (s && s.GetChip() && s.GetChip().GetChipMatch())
			result = true;
		
		return result;
	}
}
