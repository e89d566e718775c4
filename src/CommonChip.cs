// A chip that takes several hits: level is the number of hits it still needs.
using UnityEngine;

public class CommonChip : Chip
{
	public int level = 1;

	// The chip's look at each level (sprites[level - 1]).
	[SerializeField] Sprite[] sprites = new Sprite[0];

	/// <summary>
	/// Shows the chip as its level is.
	/// </summary>
	public void Initialize()
	{
		SpriteRenderer sprite = GetComponentInChildren<SpriteRenderer>();
		if (sprite && level > 0 && level <= sprites.Length)
		{
			sprite.sprite = sprites[level - 1];
		}
	}

	/// <summary>
	/// A hit takes one level off; the hit on the last level crushes the chip.
	/// </summary>
	public override void DestroyChip(bool force = false, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null)
	{
		if (destroyable && !destroying && level > 1)
		{
			level--;
			Initialize();
			return;
		}
		base.DestroyChip(force, colorType, ani);
	}
}
