/*
 * Ice blocks occupy a slot, stop its gravity and stay in the static all list until destroyed. A
 * crush that CanBlockCrush allows records the click event and the event count, flies the block to
 * its target if that target is unfinished, collects it and starts the destroy routine. The routine
 * frees the slot at once and destroys the object after the clip ends. Grow spreads ice into
 * neighboring slots, and the static seed sets how many placements it tries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PopFish;
public class Ice : BlockInterface
{
	/// <summary>
	/// Filled in Initialize and emptied in OnDestroy; Grow reads it to find the ice that can
	/// spread.
	/// </summary>
	public static List<Ice> all = new List<Ice>();
	public bool destroyable = true;
	/// <summary>
	/// Grow uses one unit per placement attempt and keeps going until this reaches zero or no
	/// candidate slot is left.
	/// </summary>
	public static int seed = 0;
	public static int lastIceCrush = 0;
	public static int iceGrow = 0;
	private int eventCountBorn;
	private bool destroying;
	private Animation anim;
	public string crush_effect;
	void Awake()
	{
		anim = GetComponent<Animation>();
	}

	public override void Initialize()
	{
		slot.gravity = false;
		// lastIceCrush takes the click event only while it is still zero and a click has happened.
		if (lastIceCrush == 0 && PopSessionAssistant.main.clickEvent != 0) {
			lastIceCrush = PopSessionAssistant.main.clickEvent;
		}
		// Ice is neither crushed by unforced crushes nor spreads during the event count in which
		// it appeared.
		eventCountBorn = PopSessionAssistant.main.eventCount;

		all.Add (this);

		var iceBlock = transform.FindChild ("Block").GetComponent<SpriteRenderer>();
		if (iceBlock != null) {
			// The Block sprite's draw order follows the slot's row.
			iceBlock.sortingOrder = slot.y;
		}
	}

	public override bool CanBlockCrush(bool force,int colorType)
	{
		if(destroyable){
			if (eventCountBorn == PopSessionAssistant.main.eventCount && !force) {
				return false;
			}
			if (destroying) {
				return false;
			}
			return true;
		}else{
			return false;
		}
	}

	public override void BlockCrush(bool force,int colorType,PopSessionAssistant.CrushAnimation ani = null)
	{
		if (CanBlockCrush(force, colorType))
		{
			if (eventCountBorn == PopSessionAssistant.main.eventCount && !force)
			{
				return;
			}
			if (destroying)
			{
				return;
			}

			lastIceCrush = PopSessionAssistant.main.clickEvent;
			// Resetting eventCountBorn blocks another unforced crush in the same event count, and
			// DestroyingRoutine sets destroying before its first yield.
			eventCountBorn = PopSessionAssistant.main.eventCount;

			if (ani == null)
			{
				ani = new PopSessionAssistant.CrushAnimation();
			}

			int id = this.id;
			if (PopSessionAssistant.main.IsTargetNotFinished(id))
			{ // ターゲットが未回収なら
				AnimationAssistant.main.FlyToTarget(gameObject, id, ani.delayTime);
			}
			base.StartCoroutine(DestroyingRoutine());
			//スコア
			this.Collect();
		}
	}

	public override bool CanBeCrushedByNearSlot()
	{
		return destroyable;
	}

	public override bool CanBeTargetedByCrushItem()
	{
		return destroyable;
	}

	void OnDestroy()
	{
		all.Remove (this);
	}

	public static void Grow()
	{
		Debug.Log ("ice grow");
		List<Slot> iceGrowSlot = new List<Slot>();
		List<Slot> iceGrowSlot2 = new List<Slot>();
		List<Slot> iceGrowSlot3 = new List<Slot>();
		List<Slot> iceGrowSlot4 = new List<Slot>();
		// Destroyable ice is sorted first, so its neighbors are listed before those of other ice;
		// List.Sort does not keep the order of equal entries.
		all.Sort (delegate(Ice a, Ice b) {
			if (a.destroyable == b.destroyable) {
				return 0;
			}
			else if (a.destroyable) {
				return -1;
			}else{
				return 1;
			}
		});
		foreach (Ice ice in all) {
			// Ice created in the current event count does not spread, and that includes the ice
			// Grow has just placed.
			if (ice.eventCountBorn == PopSessionAssistant.main.eventCount)
			{
				continue;
			}
			AppendixInterface appendix = ice.slot.GetAppendix();
			if (appendix && appendix.ProtectColor())
			{
				continue;
			}
			foreach (Side side in Utils.straightSides) {
				// A neighbor qualifies only if it exists, has no block and is in none of the four
				// lists, so each slot is picked at most once per call.
				if (ice.slot [side] && !ice.slot [side].GetBlock () && !iceGrowSlot.Contains (ice.slot [side]) && !iceGrowSlot2.Contains (ice.slot [side]) && !iceGrowSlot3.Contains (ice.slot [side]) && !iceGrowSlot4.Contains (ice.slot [side])) {
					Chip chip = ice.slot [side].GetChip ();
					BlockInterface blockInterface = ice.slot [side].GetBlock ();
					AppendixInterface sideAppendix = ice.slot [side].GetAppendix ();
					// Four tiers are filled: plain chips next to destroyable ice, then powerups
					// next to destroyable ice, then plain chips next to other ice, then powerups
					// next to other ice.
					if (chip && chip.canFreeze)
					{
						if(!sideAppendix || sideAppendix && !sideAppendix.ProtectInnerElement()){
						if (chip.category == "Powerup") {
							if(!ice.destroyable){
								iceGrowSlot4.Add (ice.slot [side]);
							}else{
								iceGrowSlot2.Add (ice.slot [side]);
							}
						} else {
							if(!ice.destroyable){
								iceGrowSlot3.Add (ice.slot [side]);
							}else{
								iceGrowSlot.Add (ice.slot [side]);
							}
						}
						}
					}
					else if (!chip && !blockInterface)
					{
						if(!ice.destroyable){
							iceGrowSlot3.Add (ice.slot [side]);
						}else{
							iceGrowSlot.Add (ice.slot [side]);
						}
					}
				}
			}
		}
		// Each pass uses one seed and takes a random slot from the first tier that is not empty;
		// e.g. seed 3 with two first-tier slots and one second-tier slot fills all three, taking
		// the second-tier slot last.
		while (seed > 0) {
			seed--;
			if (iceGrowSlot.Count == 0 && iceGrowSlot2.Count == 0 && iceGrowSlot3.Count == 0 && iceGrowSlot4.Count == 0) {
				return;
			}
			Slot slot = null;
			if (iceGrowSlot.Count > 0) {
				slot = iceGrowSlot [UnityEngine.Random.Range (0, iceGrowSlot.Count)];
				iceGrowSlot.Remove (slot);
			} else if (iceGrowSlot2.Count > 0) {
				slot = iceGrowSlot2 [UnityEngine.Random.Range (0, iceGrowSlot2.Count)];
				iceGrowSlot2.Remove (slot);
			} else if (iceGrowSlot3.Count > 0) {
				slot = iceGrowSlot3 [UnityEngine.Random.Range (0, iceGrowSlot3.Count)];
				iceGrowSlot3.Remove (slot);
			} else if (iceGrowSlot4.Count > 0) {
				slot = iceGrowSlot4 [UnityEngine.Random.Range (0, iceGrowSlot4.Count)];
				iceGrowSlot4.Remove (slot);
			}
			if (slot == null) {
				return;
			}
			if (slot.GetChip ()) {
				slot.GetChip ().HideChip (false);
			}
			Ice item = ContentAssistant.main.GetItem<Ice>("Ice");
			item.transform.position = slot.transform.position;
			item.name = "New_Ice";
			item.transform.parent = slot.transform;
			slot.SetBlock (item);
			// slot is assigned before Initialize, which reads it.
			item.slot = slot;
			AudioAssistant.Shot ("IceCreate");

			Animation characterAnimation = item.transform.GetComponent<Animation>();
			characterAnimation.Play("NewJelly");
			item.Initialize();
			// Counts every block Grow places.
			iceGrow++;
		}
	}

	IEnumerator DestroyingRoutine()
	{
		destroying = true;
		GameObject item = ContentAssistant.main.GetItem(crush_effect, true);
		item.transform.position = this.transform.position;
		AudioAssistant.Shot ("WeedCrush");

		anim.Play ("JellyDestroy");

		// The slot is freed and its gravity restored at once; the object itself is destroyed only
		// after the clip ends.
		slot.gravity = true;
		slot.SetBlock (null);
		SlotGravity.Reshading ();

		yield return new WaitForSeconds (0.1f);
		while (anim.isPlaying) {
			yield return 0;
		}
		ContentAssistant.main.DestroyItem(this.gameObject);
	}
}
