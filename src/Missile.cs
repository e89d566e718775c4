// A missile powerup; status is its kind (the powerup id offset). Crushed, it goes off as a bomb does, on
// one cell: a Random missile on a cell picked at random among those that hold something to crush (not
// a chip already crushed).
using System;
using System.Collections.Generic;
using UnityEngine;
using PopFish;

public class Missile : BombChip
{
	public enum MissileType
	{
		Random = 0
	}

	public MissileType status = MissileType.Random;

	// The missile's look for each kind (sprites[status]).
	[SerializeField] Sprite[] sprites = new Sprite[0];

	/// <summary>
	/// Shows the missile as its kind is.
	/// </summary>
	public void Initialize()
	{
		SpriteRenderer sprite = GetComponentInChildren<SpriteRenderer>();
		if (sprite && (int)status < sprites.Length)
			sprite.sprite = sprites[(int)status];
	}

	protected override List<Slot> Targets(Slot slot)
	{
		List<Slot> cells = new List<Slot>(Slot.all.Values).FindAll(s => s != slot && FieldAssistant.main.IsSlotCanCrush(s.x, s.y, false) >= 0 && !(s.GetChip() && s.GetChip().destroying));
		return cells.GetRange(cells.Count > 0 ? UnityEngine.Random.Range(0, cells.Count) : 0, Math.Min(cells.Count, 1));
	}
}
