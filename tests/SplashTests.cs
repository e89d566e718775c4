/*
 * Loads the splash scene for half a second and checks that the loading page shows one of its tips
 * together with the sprite at that tip's index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SplashTests : GameTest
{
	[Fact]
	public void SplashShowsALoadingTipWithItsPicture()
	{
		SceneManager.LoadScene("SplashScene");
		Engine.Run(0.5f);
		LoadingPage page = Object.FindObjectOfType<LoadingPage>();
		Assert.Contains(page.text.text, page.texts);
		int index = page.texts.IndexOf(page.text.text);
		Assert.Same(page.sprites[index], page.image.sprite);
		Assert.Empty(Engine.Errors);
	}
}
