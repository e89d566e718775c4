/*
 * Runs the bucket booster. Enabling it moves the UI canvas to the background and turns off
 * ControlAssistant, and Clean then waits for the session and polls for a tap on a slot the bucket
 * may target. On a hit it plays the spoon and Pelican animations, spends one "bucket" and records
 * a use request. It then crushes the tapped slot and every other slot holding a chip of the same
 * color that has a DestroyCube or MagicHat component, and adds score for the crushed chips that
 * report a match. After the spoon animation ends it lowers its counters and shows "Field".
 * OnDisable brings the canvas and the input back.
 */
using System.Collections;
using System.Collections.Generic;
using PopFish;
using UnityEngine;

public class BoosterBucket : MonoBehaviour
{

	public Vector3 deltaVec;
	public float firstInterval = 0.91F;
	private BoosterButton booster;
	public Animation spoon;
	public GameObject ui;

	void OnEnable()
	{
		Canvas c = ui.GetComponent<Canvas>();
		if (c) {
			c.sortingLayerName = "Background";
			c.sortingOrder = 0;
		}
		TurnController(false);
		StartCoroutine(Clean());
	}

	void OnDisable()
	{
		Canvas c = ui.GetComponent<Canvas>();
		if (c) {
			c.sortingLayerName = "UI";
			c.sortingOrder = -1;
		}
		TurnController(true);
	}

	private void TurnController(bool b)
	{
		if (ControlAssistant.main == null) return;
		ControlAssistant.main.enabled = b;
	}


	IEnumerator Clean()
	{
		spoon.gameObject.SetActive (false);
		yield return StartCoroutine(Utils.WaitFor(PopSessionAssistant.main.CanIWait, 0.1f));
		Slot target = null;
		while (true)
		{
			// A mouse press or ended touch picks the slot; an unaccepted target is kept and
			// retested each frame until another tap.
			if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
				target = ControlAssistant.main.GetSlotFromTouch();
			if (target && PopFish.PopUtils.CanBeTargetedByBooster(target, ItemType.Bucket))
			{
				if (GuideProfile.main != null)
				{
					GuideProfile.main.CheckClickInput(target.x, target.y);
				}
				spoon.gameObject.SetActive (true);
				spoon.Play();
				// CPanel.uiAnimation and crush are raised here and lowered only after the spoon
				// animation finishes, so they bracket the whole effect.
				CPanel.uiAnimation++;
				spoon.transform.FindChild("Pelican").FindChild("Pelican").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
				// The Pelican tracks are cleared, then the attack animation starts 0.4 seconds
				// later.
				yield return new WaitForSeconds (0.4f);
				spoon.transform.FindChild("Pelican").FindChild("Pelican").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "attack", false);
				ProfileAssistant.main.local_profile["bucket"]--;
				ItemCounter.RefreshAll();
				PopSessionAssistant.main.crush++;
				if (PopUserManager.main.popUser != null) {
					PopUserManager.main.LoadFromProfileData ();
					PopUserManager.main.SavePopUserToPrefs ();
					Dictionary<int, int> booster_final = new Dictionary<int, int> ();
					booster_final.Add ((int)ItemType.Bucket, 1);//バケツ
					PopUseItemRequest finalIRequest = new PopUseItemRequest (PopUserManager.main.popUser.gameId, PopUtils.GetCurrentTimeInMillis (), booster_final, LevelProfile.main.level);
					PopUserManager.main.SavePlayerPopRequest (finalIRequest);
				}
				int width = LevelProfile.main.width;
				int height = LevelProfile.main.height;
				// The tapped chip's color is read before its slot is crushed, because every other
				// slot is compared with it.
				int color = target.GetChip().GetColor();
				int sx = target.x;
				int sy = target.y;
				var targetPos = target.transform.position;
				// Counts only the chips in other slots that pass canGetScore; the tapped chip is
				// not counted.
				int chipCount = 0;
				PopSessionAssistant.CrushAnimation ani = new PopSessionAssistant.CrushAnimation ();
				ani.animationType = PopSessionAssistant.CrushAnimation.AnmationType.NoneAni;
				// The tapped slot is crushed first, and the same NoneAni animation object is
				// reused for every crush in the sweep.
				FieldAssistant.main.SlotCrush(sx, sy, false, true, -1,ani,true);
				for (int sameX = 0; sameX < width; sameX++)
				{
					for (int sameY = 0; sameY < height; sameY++)
					{
						if (sameY == sy && sameX == sx) continue;
						Slot sameSlot = PopFish.Slot.GetSlot(sameX, sameY);
						if (sameSlot == null) continue;
						AppendixInterface appendix = sameSlot.GetAppendix();
						// Slots whose appendix protects color are skipped entirely.
						if (appendix && appendix.ProtectColor())
						{
							continue;
						}
						if (sameSlot && sameSlot.GetChip() && sameSlot.GetChip().GetColor() == color && sameSlot.GetChip().GetComponent<DestroyCube>() != null)
						{
							AppendixInterface currentAppendix = sameSlot.GetAppendix();
							// A chip under an appendix that protects its inner element does not
							// fly to the spoon, but its slot is still crushed and can still score.
							if (!currentAppendix || currentAppendix && !currentAppendix.ProtectInnerElement())
							{
								AnimationAssistant.main.FlyToPos(sameSlot.GetChip().gameObject, spoon.transform.position + deltaVec);
							}
							// Scoring is checked before SlotCrush, while the chip is still in the
							// slot.
							if(canGetScore(sameX,sameY)){
								chipCount++;
							}
							FieldAssistant.main.SlotCrush(sameX, sameY, false, true, -1,ani,true);
						}
						if (sameSlot && sameSlot.GetChip() && sameSlot.GetChip().GetColor() == color && sameSlot.GetChip().GetComponent<MagicHat>() != null)
						{
							AppendixInterface currentAppendix = sameSlot.GetAppendix();
							if (!currentAppendix || currentAppendix && !currentAppendix.ProtectInnerElement())
							{
								AnimationAssistant.main.FlyToPos(sameSlot.GetChip().gameObject, spoon.transform.position + deltaVec);
							}
							if(canGetScore(sameX,sameY)){
								chipCount++;
							}
							FieldAssistant.main.SlotCrush(sameX, sameY, false, true, -1,ani,true);
						}
					}
				}
				if (chipCount > 0) {
					// Utils.getScore turns the count into points, which are shown as a bubble at
					// the tapped slot's position.
					int scoreTmp = Utils.getScore(chipCount);
					SetScore(scoreTmp,targetPos);
				}
				
				while (spoon.isPlaying) {
					yield return 0;
				}
				spoon.gameObject.SetActive (false);
				PopSessionAssistant.main.EventCounter();
				PopSessionAssistant.main.boosterEvent++;
				CPanel.uiAnimation--;
				PopSessionAssistant.main.crush--;
				break;
			}
			yield return 0;
		}
		// Reached only through the break above, after the booster has been used.
		UIAssistant.main.ShowPage("Field");
		PopSessionAssistant.main.StartTeleportGravity();
	}

	public void SetScore(int s,Vector3 pos)
	{
		PopSessionAssistant.main.score += s;
		ScoreBubble.Bubbling (s, pos);
	}

	/// <summary>
	/// Returns true only when the slot exists and holds a chip whose GetChipMatch result is set.
	/// </summary>
	public bool canGetScore(int x,int y)
	{
		bool ret = false;
		PopFish.Slot slot = PopFish.Slot.GetSlot(x, y);
		if (slot && slot.GetChip() && slot.GetChip().GetChipMatch())
		{
			ret = true;
		}
		return ret;
	}
}
