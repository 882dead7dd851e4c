/*
 * These tests follow the opening flow. The splash draws its art, switches to Logo after about 0.4
 * seconds, then goes to Loading, which reads LoadLevel ("Home") and loads that scene. With
 * m_ShowLoadingScene off, the game goes straight to Home at about 0.5 seconds. In each listed
 * scene, quit and pause messages delete the PlayerPrefs keys named in the comma list
 * finishLoading.
 */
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

	[Fact]
	public void Splash_without_the_loading_scene_goes_straight_to_the_next_scene()
	{
		Scenes.start();
		Engine.find<Logo>().m_ShowLoadingScene = false;
		Assert.Equal("Home", Run.nextScene(1));
		// Home is reached at about 0.5 seconds, checked to one decimal place.
		Assert.Equal(0.5f, Time.time, 1);
	}

	[Fact]
	public void Loading_applies_the_saved_volume_shows_its_art_and_loads_the_LoadLevel_scene()
	{
		Scenes.start();
		// A saved volume of 0 must reach Loading's audio source.
		PlayerPrefs.SetFloat("volume", 0);
		PlayerPrefs.SetString("LoadLevel", "Game");
		Engine.loadScene("Loading");
		Engine.frame();
		Assert.Equal(0, Engine.find<Loading>().audio.volume);
		Assert.Equal("(0, 0, 640, 960)", Run.drawn("loadingBackground")[0].rect.ToString());
		Assert.Equal("(226, 480, 200, 60)", Run.drawn("loadingWord")[0].rect.ToString());
		Assert.Equal("Game", Run.nextScene(1));
	}

	[Theory]
	[InlineData("Logo")]
	[InlineData("Loading")]
	[InlineData("Home")]
	[InlineData("Game")]
	[InlineData("PlayerInformation")]
	public void Quit_and_pause_delete_the_keys_listed_in_finishLoading(string scene)
	{
		Run.scene(scene);
		foreach (string message in new string[] { "OnApplicationQuit", "OnApplicationPause" })
		{
			// The keys are set again on each pass because the first message deleted them. Key b is
			// an int, which shows that deletion works whatever the stored type.
			PlayerPrefs.SetString("a", "1");
			PlayerPrefs.SetInt("b", 2);
			PlayerPrefs.SetString("c", "3");
			PlayerPrefs.SetString("finishLoading", "a,b,");
			Engine.sendToAll(message);
			Assert.False(PlayerPrefs.HasKey("a"));
			Assert.False(PlayerPrefs.HasKey("b"));
			Assert.Equal("3", PlayerPrefs.GetString("c"));
		}
	}

	[Fact]
	public void The_piece_after_the_last_comma_of_finishLoading_is_not_deleted()
	{
		Run.scene("Home");
		PlayerPrefs.SetString("a", "1");
		PlayerPrefs.SetString("b", "2");
		// Without a trailing comma, only "a" counts as a listed key.
		PlayerPrefs.SetString("finishLoading", "a,b");
		Engine.sendToAll("OnApplicationQuit");
		Assert.False(PlayerPrefs.HasKey("a"));
		Assert.True(PlayerPrefs.HasKey("b"));
	}
}
