using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void Splash_shows_its_art_then_goes_through_Loading_to_the_next_scene()
	{
		Scenes.start();
		Engine.frame();
		Assert.Equal("(0, 0, 640, 960)", Run.drawn("designedByBone")[0].rect.ToString());
		Engine.seconds(0.4f);
		Assert.Equal("Logo", Engine.sceneName);
		Assert.Equal("Loading", Run.nextScene(0.2f));
		Assert.Equal("Home", PlayerPrefs.GetString("LoadLevel"));
		Assert.Equal("Home", Run.nextScene(0.5f));
		Run.clean();
	}
}
