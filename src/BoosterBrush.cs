/*
 * Runs the brush booster. When enabled, it moves the UI canvas to the background layer, turns off
 * ControlAssistant and starts Brush. Brush waits for the session, then polls each frame for a tap
 * on a slot the brush may target, and opens the "BoosterColorSelect" page when it finds one. The
 * chosen color comes back through changeTargetColor. That call plays the spoon animation, spends
 * one "brush" from the local profile, records a use request, and replaces the target chip with the
 * same kind of chip in the new color before showing "Field". OnDisable restores the canvas and the
 * input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PopFish;

public class BoosterBrush : MonoBehaviour
{

	public float firstWaitTime = 0.3f;
	public GameObject ui;
	/// <summary>
	/// Indexed by the color number passed to changeTargetColor, so that number must be 0 to 5.
	/// </summary>
	public static Color[] particleColor = new Color[] { Color.red, Color.green, new Color(0f, 0.7f, 1f, 1f), Color.yellow, new Color(1f, 0f, 1f, 1f), new Color(1f, 0.5f, 0f, 1f) };
	private BoosterButton booster;
	public Animation spoon;
	/// <summary>
	/// Set by Brush and read by changeColorRoutine, so changeTargetColor must only run after Brush
	/// has found a target.
	/// </summary>
	private PopFish.Slot target = null;

	void OnEnable()
	{
		Canvas c = ui.GetComponent<Canvas>();
		if (c) {
			c.sortingLayerName = "Background";
			c.sortingOrder = 0;
		}
		TurnController(false);
		StartCoroutine(Brush());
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

	IEnumerator Brush()
	{
		spoon.gameObject.SetActive (false);
		// No input is read until the session's CanIWait check passes through Utils.WaitFor, with a
		// 0.1 second step.
		yield return StartCoroutine(Utils.WaitFor(PopSessionAssistant.main.CanIWait, 0.1f));
		target = null;
		while (true)
		{
			// A mouse press or a touch that ends picks the slot; target keeps its value between
			// frames, so a slot that fails the booster check is retested every frame until a new
			// tap replaces it.
			if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)
				target = ControlAssistant.main.GetSlotFromTouch();
			if (target && PopFish.PopUtils.CanBeTargetedByBooster(target, ItemType.Brush))
			{
				if (GuideProfile.main != null)
				{
					GuideProfile.main.CheckClickInput(target.x, target.y);
				}
				UIAssistant.main.ShowPage("BoosterColorSelect");
				// The coroutine stops here; the flow continues only when the color page calls
				// changeTargetColor.
				break;
			}
			yield return 0;
		}


	}

	public void changeTargetColor(int color)
	{
		StartCoroutine (changeColorRoutine (color));
	}

	IEnumerator changeColorRoutine(int color)
	{
		spoon.transform.position = target.transform.position;
		spoon.gameObject.SetActive (true);
		ParticleSystem particleSystem = spoon.transform.GetComponentInChildren<ParticleSystem>();
		if (particleSystem != null)
		{
			particleSystem.startColor = particleColor [color];
		}
		spoon.Play ();

		// crush stays raised for the whole swap and is lowered as the last step.
		PopSessionAssistant.main.crush++;

		ProfileAssistant.main.local_profile["brush"]--;
		ItemCounter.RefreshAll();
		if(PopUserManager.main.popUser !=null){
			PopUserManager.main.LoadFromProfileData();
			PopUserManager.main.SavePopUserToPrefs ();
			Dictionary<int, int> booster_final = new Dictionary<int, int>();
			booster_final.Add((int)ItemType.Brush, 1);//ブラシ

			PopUseItemRequest finalIRequest = new PopUseItemRequest(PopUserManager.main.popUser.gameId, PopUtils.GetCurrentTimeInMillis(), booster_final,LevelProfile.main.level);
			PopUserManager.main.SavePlayerPopRequest(finalIRequest);
		}

		yield return new WaitForSeconds (0.1f);
		spoon.transform.FindChild("Chameleon").FindChild("Chameleon").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "attack", false);
		yield return new WaitForSeconds (0.2f);
		Chip needDestroyChip = target.GetChip();
		int chipId = needDestroyChip.id;
		// Finds the chip definition whose id range, from levelEditorID up to but not including
		// levelEditorID + subTypes, contains the old chip's id; e.g. levelEditorID 10 with
		// subTypes 6 covers ids 10 to 15.
		var element = PopSessionAssistant.main.chips.Find (elem => chipId >= elem.levelEditorID && chipId < elem.levelEditorID + elem.subTypes);
		// Only colored kinds get Chip.chipTypes[color] appended, so the new item is the old chip's
		// kind in the picked color.
		string contentName = element.contentName + (element.color ? Chip.chipTypes[color] : string.Empty);
		int x = target.x;
		int y = target.y;
		GameObject item = ContentAssistant.main.GetItem(contentName, true);
		item.transform.position = PopFish.Slot.GetSlot(x, y).transform.position;
		item.name = contentName + x + "x" + y;
		LightCube needLight = item.GetComponent<LightCube> ();
		if (needLight) {
			needLight.Initialize (color);
		}
		TimeBomb timeBomb = item.GetComponent<TimeBomb>();
		if (timeBomb)
		{
			int countDown = LevelProfile.main.timeBombCountDown;
			// A replaced time bomb hands its remaining count to the new one; otherwise the level's
			// default count is used.
			TimeBomb otherTimeBomb = needDestroyChip.GetComponent<TimeBomb>();
			if(otherTimeBomb){
				countDown = otherTimeBomb.getCountDown ();
			}
			timeBomb.Initialize (countDown);
		}
		Chip needAddChip = item.GetComponent<Chip> ();
		// The new chip is set on the slot before the old chip's object is destroyed.
		target.SetChip (needAddChip);
		ContentAssistant.main.DestroyItem (needDestroyChip.gameObject);
		while (spoon.isPlaying) {
			yield return 0;
		}
		spoon.gameObject.SetActive (false);

		UIAssistant.main.ShowPage("Field");
		PopSessionAssistant.main.StartTeleportGravity();
		PopSessionAssistant.main.EventCounter();
		PopSessionAssistant.main.boosterEvent++;
		PopSessionAssistant.main.crush--;
	}
}
