// The scenes of the build, registered under their names as the build settings listed them.
using UnityEngine.SceneManagement;

public static class Scenes
{
	public static void Register()
	{
		SceneManager.Register("SplashScene", SplashScene.Build);
		SceneManager.Register("Game", GameScene.Build);
	}
}
