// A light cube chip of one colour: it matches with the cubes of that colour; Initialize lights it in
// its colour (sprites[color]).
using UnityEngine;

public class LightCube : MonoBehaviour
{
	[SerializeField] Sprite[] sprites = new Sprite[0];

	public void Initialize(int color)
	{
		if (color >= 0 && color < sprites.Length)
		{
			GetComponent<SpriteRenderer>().sprite = sprites[color];
		}
	}
}
