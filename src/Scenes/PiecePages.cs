// The board pieces' templates that ContentAssistant hands out (the prefabs the scene Game held): the
// blocks (Block, Ice, WindMill, BowlingHouse, Toaster), the appendixes (Bubble, Cage, Fence), the
// chips (Stone, CatBox, Sugar, Toy, and LightCube, MagicHat and TimeBomb in each colour), the toy
// exit's sign; their ids are those of Data/PopElements.json.
using System.Collections.Generic;
using UnityEngine;

public static class PiecePages
{
	public static void Build()
	{
		// The crush effect LookPages made.
		GameObject effect = SceneKit.content.cItems.Find(item => item.name == "CrushEffect");
		SceneKit.Template("SugarDrop").AddComponent<SpriteRenderer>().sprite = SceneKit.Blank("SugarDrop");

		Piece<Block>("Block").id = 20;
		Ice ice = Piece<Ice>("Ice", "JellyDestroy", "NewJelly");
		ice.id = 30;
		ice.crush_effect = "CrushEffect";
		SceneKit.Make<SpriteRenderer>("Block", ice.transform);
		WindMill mill = Piece<WindMill>("WindMill", "WindMillEnd", "WindMillAddColor");
		mill.id = 31;
		// Each chip colour gets a sprite and a child renderer. The children are numbered from 1,
		// so colour 0 is named "1".
		mill.sprites = new Sprite[Chip.chipTypes.Length];
		for (int color = 0; color < mill.sprites.Length; color++)
		{
			mill.sprites[color] = SceneKit.Blank(Chip.chipTypes[color]);
			SceneKit.Make<SpriteRenderer>((color + 1).ToString(), mill.transform);
		}
		BowlingHouse house = Piece<BowlingHouse>("BowlingHouse", "BowlingHouseShake");
		house.id = 32;
		// The house carries its own BowlingHouseSub with id 32, separate from the BowlingHouseSub
		// template with id 33.
		house.ownHouseSub = house.gameObject.AddComponent<BowlingHouseSub>();
		house.ownHouseSub.id = 32;
		house.crushEffects = new List<GameObject> { effect };
		for (int i = 1; i <= 3; i++)
		{
			// The pins are named Pin1 to Pin3 and are added to bowlings in that order.
			GameObject pin = SceneKit.Make("Pin" + i, house.transform);
			pin.AddComponent<Bowling>();
			Anim(pin, "BowlingShake");
			house.bowlings.Add(pin.transform);
		}
		Piece<BowlingHouseSub>("BowlingHouseSub").id = 33;
		Toaster toaster = Piece<Toaster>("Toaster");
		toaster.id = 241;
		toaster.changeEffect = effect;

		Piece<Bubble>("Bubble").id = 40;
		Piece<Cage>("Cage").id = 41;
		Piece<Fence>("Fence").id = 42;

		CommonChip stone = MakeChip<CommonChip>("Stone", 8, true);
		SceneKit.Set(stone, "sprites", Sprites("Stone", 3));
		CatBox box = MakeChip<CatBox>("CatBox", 11, false);
		box.sprites = Sprites("CatBox", 3);
		SceneKit.Make<SpriteRenderer>("Chip", box.transform);
		MakeChip<Chip>("Sugar", 14, true).gameObject.AddComponent<SugarChip>();
		Chip toy = MakeChip<Chip>("Toy", 15, false);
		// The chained assignment sets both flags to false.
		toy.destroyable = toy.canFreeze = false;
		toy.gameObject.AddComponent<Toy>();
		for (int color = 0; color < Chip.chipTypes.Length; color++)
		{
			// Ids run by colour from 111 for LightCube, 131 for MagicHat and 141 for TimeBomb, so
			// colour 2 gives 113, 133 and 143.
			Chip light = MakeChip<Chip>("LightCube" + Chip.chipTypes[color], 111 + color, false);
			light.gameObject.AddComponent<ChipMatch>();
			// Every LightCube gets the full set of colour sprites, not just its own.
			SceneKit.Set(light.gameObject.AddComponent<LightCube>(), "sprites", Sprites("LightCube", Chip.chipTypes.Length));
			MakeChip<Chip>("MagicHat" + Chip.chipTypes[color], 131 + color, true).gameObject.AddComponent<MagicHat>();
			Chip bomb = MakeChip<Chip>("TimeBomb" + Chip.chipTypes[color], 141 + color, false);
			bomb.gameObject.AddComponent<ChipMatch>();
			bomb.gameObject.AddComponent<TimeBomb>();
		}
	}

	// A template with its picture, the component T and an Animation with the clips T plays.
	static T Piece<T>(string name, params string[] clips) where T : Component
	{
		GameObject piece = SceneKit.Template(name);
		piece.AddComponent<SpriteRenderer>().sprite = SceneKit.Blank(name);
		// A piece with no clips gets no Animation component.
		if (clips.Length > 0)
		{
			Anim(piece, clips);
		}
		return piece.AddComponent<T>();
	}

	static T MakeChip<T>(string name, int id, bool chainCrush) where T : Chip
	{
		T chip = Piece<T>(name);
		chip.id = id;
		// Every chip is in category "Chip", whatever T is.
		chip.category = "Chip";
		chip.chainCrush = chainCrush;
		return chip;
	}

	static void Anim(GameObject go, params string[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			// Each clip is empty and 0.2 s long. It is registered under its own name so that
			// playing that name finds it.
			animation.AddClip(new AnimationClip { name = clip, length = 0.2f }, clip);
		}
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			// Sprites are numbered from 1, so Sprites("Stone", 3) gives Stone1, Stone2 and Stone3.
			sprites[i] = SceneKit.Blank(name + (i + 1));
		}
		return sprites;
	}
}
