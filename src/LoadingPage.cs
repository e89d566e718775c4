/*
 * Shows a randomly chosen sprite with the localized text at the same index each time the page is
 * enabled.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadingPage : MonoBehaviour
{
	public Image image;

	public Text text;

	public List<Sprite> sprites;

	public List<string> texts;

	private void Awake()
	{
		// Using the shorter list keeps the index valid for both lists; with a count of 3,
		// Random.Range gives 0 to 2.
		int count = Mathf.Min(texts.Count, sprites.Count);
		int index = Random.Range(0, count);
		string term = texts[index];
		image.sprite = sprites[index];
		text.text = ScriptLocalization.Get(term);
	}

	private void OnEnable()
	{
		// Awake and OnEnable both run on first activation, so this pick replaces the one made in
		// Awake.
		int count = Mathf.Min(texts.Count, sprites.Count);
		int index = Random.Range(0, count);
		string term = texts[index];
		image.sprite = sprites[index];
		text.text = ScriptLocalization.Get(term);
	}
}
