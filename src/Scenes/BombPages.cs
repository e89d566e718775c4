// The templates ContentAssistant hands out for the bombs (CrossBomb, Bomb and RainbowHeart in each
// colour, matching with it; Missile), for the mixes two bombs swapped together make (ColorCrossBombMix and
// ColorBombMix in each colour, ColorColorMix, CrossCrossMix) and for the colour bomb's lightning. Their
// ids are those of the powerups in the element table (PopElements.json).
using System.Collections.Generic;
using UnityEngine;

public static class BombPages
{
	// The lightning's colour for each chip colour (Chip.chipTypes).
	static readonly List<Color> colors = new List<Color> { new Color(1f, 0.2f, 0.2f), new Color(0.3f, 0.9f, 0.3f), new Color(0.3f, 0.5f, 1f),
		new Color(1f, 0.9f, 0.2f), new Color(0.7f, 0.3f, 0.9f), new Color(1f, 0.6f, 0.2f) };

	public static void Templates()
	{
		SceneKit.Template("Lightning").AddComponent<SpriteRenderer>();
		for (int color = 0; color < Chip.chipTypes.Length; color++)
		{
			string name = Chip.chipTypes[color];
			Bomb("CrossBomb" + name, 202 + color, BombChip.Blast.Cross);
			Bomb("Bomb" + name, 212 + color, BombChip.Blast.Area);
			Bomb("RainbowHeart" + name, 222 + color, BombChip.Blast.Color);
			// A colour bomb with a bomb of this colour turns each cube of it into such a bomb.
			foreach (string target in new[] { "CrossBomb", "Bomb" })
			{
				ColorMixEffect mix = Mix<ColorMixEffect>("Color" + target + "Mix" + name, (target == "Bomb" ? 252 : 272) + color, null);
				mix.targetBomb = target;
				mix.colorList = colors;
			}
		}
		SceneKit.Set(Piece<Missile>("Missile", 231), "sprites", new[] { SceneKit.Blank("MissileRandom") });
		Mix<ColorColorMixEffect>("ColorColorMix", 261, "MagicCubeMagicCube");
		Mix<CrossCrossMixEffect>("CrossCrossMix", 262, "MissleMissle").firstInterval = 0.2f;
	}

	// A piece's template: its picture and its chip, with the element id.
	static T Piece<T>(string name, int id) where T : Chip
	{
		GameObject piece = SceneKit.Template(name);
		piece.AddComponent<SpriteRenderer>().sprite = SceneKit.Blank(name);
		T chip = piece.AddComponent<T>();
		chip.id = id;
		chip.category = "Powerup";
		return chip;
	}

	static void Bomb(string name, int id, BombChip.Blast blast)
	{
		BombChip bomb = Piece<BombChip>(name, id);
		bomb.blast = blast;
		bomb.colorList = colors;
		bomb.gameObject.AddComponent<ChipMatch>();
	}

	// A mix: a chip with its effect and the effect's animation (clip, half a second).
	static T Mix<T>(string name, int id, string clip) where T : BombMixEffect
	{
		Animation animation = Piece<Chip>(name, id).gameObject.AddComponent<Animation>();
		if (clip != null)
			animation.AddClip(new AnimationClip { length = 0.5f }, clip);
		return animation.gameObject.AddComponent<T>();
	}
}
