// The board's touch input: a chip dragged towards a neighbour, or tapped and then its neighbour
// tapped, swaps with it; boosters turn it off (enabled) while they read their own tap.
using System;
using UnityEngine;
using PopFish;

public class ControlAssistant : MonoBehaviour
{
	public static ControlAssistant main;

	// The cell the touch began on and where; the cell tapped before.
	Slot pressed;
	Vector2 start;
	Slot selected;

	void Awake()
	{
		main = this;
	}

	void Update()
	{
		if (Input.touchCount == 0 || GamePauseObject.activeObjectsCount > 0 || !PopSessionAssistant.main.isPlaying)
		{
			return;
		}
		Touch touch = Input.GetTouch(0);
		Slot slot = GetSlotFromTouch();
		if (touch.phase == TouchPhase.Began)
		{
			pressed = slot;
			start = touch.position;
			return;
		}
		if (!pressed)
		{
			return;
		}
		// A drag of half a cell or more picks the neighbour in its main direction.
		Vector2 drag = touch.position - start;
		float dx = drag.x / FieldAssistant.main.slotWidth;
		float dy = drag.y / FieldAssistant.main.slotHeight;
		if (Math.Max(Math.Abs(dx), Math.Abs(dy)) >= 0.5f)
		{
			Side side = Math.Abs(dx) > Math.Abs(dy) ? (dx > 0 ? Side.Right : Side.Left) : (dy > 0 ? Side.Top : Side.Bottom);
			Swap(pressed, pressed[side]);
		}
		else if (touch.phase == TouchPhase.Ended && slot == pressed)
		{
			if (selected && Array.Exists(Utils.straightSides, s => selected[s] == slot))
			{
				Swap(selected, slot);
			}
			else
			{
				selected = selected == slot ? null : slot;
			}
			pressed = null;
		}
	}

	void Swap(Slot a, Slot b)
	{
		// Under a guide, only the cells of its step swap, and their swap ends the step.
		GuideProfile guide = GuideProfile.main;
		if (b && (guide == null || guide.isSlotElementTouchable(a.x, a.y) && guide.isSlotElementTouchable(b.x, b.y)))
		{
			PopSessionAssistant.main.Swap(a, b);
			if (guide != null) guide.CheckClickInput(a.x, a.y);
		}
		pressed = null;
		selected = null;
	}

	/// <summary>
	/// The board cell under the first touch (the example hands touches on at world coordinates), or null.
	/// </summary>
	public Slot GetSlotFromTouch()
	{
		if (Input.touchCount == 0)
		{
			return null;
		}
		Vector3 point = Input.GetTouch(0).position;
		foreach (Slot slot in Slot.all.Values)
		{
			Vector3 d = slot.transform.position - point;
			if (Math.Abs(d.x) * 2 <= FieldAssistant.main.slotWidth && Math.Abs(d.y) * 2 <= FieldAssistant.main.slotHeight)
			{
				return slot;
			}
		}
		return null;
	}
}
