// A bomb on the board (CrossBomb, Bomb, RainbowHeart: a long line makes one, a level may place one). It
// matches with its colour; crushed, it goes off a moment later and crushes its row and column (Cross),
// the cells around it (Area) or, with lightning, every cube of its colour (Color), scoring the matching
// chips it crushed. The session's bombChain counts the bombs going off.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PopFish;

public class BombChip : Chip
{
	public enum Blast { Cross, Area, Color }

	public Blast blast;
	// How far the Area reaches; seconds before the blast, and between the colour bomb's lightnings.
	public int radius = 1;
	public float stepTime = 0.05f;
	// The lightning's colour for each chip colour.
	public List<Color> colorList = new List<Color>();

	public override void DestroyChip(bool force = false, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null)
	{
		Slot slot = destroyable && !destroying && parentSlot ? parentSlot.slot : null;
		base.DestroyChip(force, colorType, ani);
		if (slot)
		{
			PopSessionAssistant.main.bombChain++;
			// The cell runs the blast, as the chip leaves the board before it ends.
			slot.StartCoroutine(GoOff(slot, Targets(slot), GetColor()));
		}
	}

	/// <summary>
	/// The cells the blast reaches besides the bomb's own.
	/// </summary>
	protected virtual List<Slot> Targets(Slot slot)
	{
		return new List<Slot>(Slot.all.Values).FindAll(s => s != slot && (blast == Blast.Cross ? s.x == slot.x || s.y == slot.y
			: blast == Blast.Area ? Math.Abs(s.x - slot.x) <= radius && Math.Abs(s.y - slot.y) <= radius
			: s.GetChip() && s.GetChip().GetComponent<DestroyCube>() && s.GetChip().GetColor() == GetColor() && !(s.GetAppendix() && s.GetAppendix().ProtectColor())));
	}

	IEnumerator GoOff(Slot slot, List<Slot> targets, int color)
	{
		yield return new WaitForSeconds(stepTime);
		int count = 1;
		foreach (Slot s in targets)
		{
			if (blast == Blast.Color)
			{
				Lightning.CreateLightning(3, slot.transform, s.transform, colorList[color]);
				yield return new WaitForSeconds(stepTime);
			}
			if (ColorColorMixEffect.canGetScore(s.x, s.y))
				count++;
			FieldAssistant.main.SlotCrush(s.x, s.y, false);
		}
		PopSessionAssistant.main.score += Utils.getScore(count);
		ScoreBubble.Bubbling(Utils.getScore(count), slot.transform.position);
		PopSessionAssistant.main.StartTeleportGravity();
		PopSessionAssistant.main.bombChain--;
	}
}
