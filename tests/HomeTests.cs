/*
 * Checks the Home scene's buttons, saved volume and idle animations by clicking named GUI buttons
 * and reading where sprites are drawn. first returns the first drawn item with a given name. Scene
 * changes pass through Loading: LoadLevel names the target, and Run.nextScene is expected to
 * report Loading and then that target.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HomeTests
{
	static GUI.Drawn first(string name) { return Run.drawn(name)[0]; }

	[Fact]
	public void Start_makes_the_penguin_jump_and_goes_through_Loading_into_the_game()
	{
		Run.scene("Home");
		Assert.Equal(175, first("penguinAnim0").rect.y);
		Assert.True(Engine.clickButton("start"));
		Engine.frames(1);
		Assert.Equal("Home", Engine.sceneName);
		// One frame after start the scene is still Home, and the penguin has jumped past the top
		// edge to a negative y.
		Assert.True(first("penguinAnim0").rect.y < 0);
		Assert.Equal("Game", PlayerPrefs.GetString("LoadLevel"));
		Assert.Equal("Loading", Run.nextScene(1));
		Assert.Equal("Game", Run.nextScene(1));
		Run.clean();
	}

	[Theory]
	[InlineData("achievement", "Achievement")]
	[InlineData("tutorial", "tutorial")]
	public void Achievement_and_tutorial_go_through_Loading_to_their_scenes(string button, string scene)
	{
		Run.scene("Home");
		Assert.True(Engine.clickButton(button));
		Assert.Equal(scene, PlayerPrefs.GetString("LoadLevel"));
		Assert.Equal("Loading", Run.nextScene(1));
		Assert.Equal(scene, Run.nextScene(1));
	}

	[Fact]
	public void The_lite_version_has_no_achievement_button_and_moves_the_bone_button()
	{
		Scenes.isLiteVersion = true;
		// The finally resets the flag even if loading throws, so later tests see the full version.
		try
		{
			Run.scene("Home");
		}
		finally
		{
			Scenes.isLiteVersion = false;
		}
		Assert.False(Run.shows("achievement"));
		// Without the achievement button, bone is drawn at x 40 and line2 at x 120.
		Assert.Equal(40, first("bone").rect.x);
		Assert.Equal(120, first("line2").rect.x);
	}

	[Fact]
	public void Bone_loads_its_scene_directly()
	{
		Run.scene("Home");
		Assert.True(Engine.clickButton("bone"));
		Assert.Equal("Bone", Engine.sceneName);
	}

	[Fact]
	public void Sound_button_switches_the_volume_and_a_later_visit_shows_the_saved_choice()
	{
		Run.scene("Home");
		// A fallback of -1 tells an unset key apart from a saved 1 or 0.
		Assert.Equal(1, PlayerPrefs.GetFloat("volume", -1));
		Assert.True(Run.shows("soundOnButton"));
		Assert.True(Engine.clickButton("sound"));
		Engine.frame();
		HomePage home = Engine.find<HomePage>();
		Assert.Equal(0, PlayerPrefs.GetFloat("volume", -1));
		Assert.Equal(0, home.soundFX.volume);
		Assert.Equal(0, home.audio.volume);
		Assert.True(Run.shows("soundOffButton"));
		// Loading Home again shows that the off state comes from the saved volume, not from the
		// previous scene.
		Engine.loadScene("Home");
		Engine.frame();
		Assert.True(Run.shows("soundOffButton"));
		Assert.Equal(0, Engine.find<HomePage>().audio.volume);
		Assert.True(Engine.clickButton("sound"));
		Assert.Equal(1, PlayerPrefs.GetFloat("volume", -1));
		Assert.Equal(1, Engine.find<HomePage>().soundFX.volume);
	}

	[Fact]
	public void Clouds_buttons_and_spring_keep_moving_through_their_tween_chains()
	{
		Run.scene("Home");
		GUI.Drawn cloud1 = first("cloud1"), bone = first("bone"), p = first("pAnim");
		float minCloud = cloud1.rect.x, maxCloud = cloud1.rect.x, minP = p.rect.y, maxP = p.rect.y;
		for (int i = 0; i < 300; i++)
		{
			Engine.frame();
			// Each band of big clouds is two copies one sprite width apart.
			List<GUI.Drawn> big1 = Run.drawn("bigCloud1"), big2 = Run.drawn("bigCloud2");
			Assert.Equal(640, big1[1].rect.x - big1[0].rect.x, 2);
			Assert.Equal(720, big2[1].rect.x - big2[0].rect.x, 2);
			minCloud = Mathf.Min(minCloud, first("cloud1").rect.x);
			maxCloud = Mathf.Max(maxCloud, first("cloud1").rect.x);
			minP = Mathf.Min(minP, first("pAnim").rect.y);
			maxP = Mathf.Max(maxP, first("pAnim").rect.y);
			Assert.InRange(first("bone").rect.y, bone.rect.y - 1, bone.rect.y + 6);
		}
		// Over 300 frames, cloud1 swings about 10 pixels and pAnim about 30, while bone stays
		// within -1 and +6 of its starting y.
		Assert.InRange(maxCloud - minCloud, 9, 11);
		Assert.InRange(maxP - minP, 29, 31);
		// The first copy of band 2 stays within one sprite width left of 0, so the band wraps
		// instead of drifting away.
		Assert.InRange(Run.drawn("bigCloud2")[0].rect.x, -720, 0);
		Run.clean();
	}

	[Fact]
	public void Penguin_now_and_then_plays_its_frames_there_and_back()
	{
		Run.scene("Home");
		List<string> frames = new List<string>();
		for (int i = 0; i < 900; i++)
		{
			Engine.frame();
			string f = GUI.screen.Find(d => d.name.StartsWith("penguinAnim")).name;
			// Only changes of frame are recorded, so a frame held over many updates counts once.
			if (frames.Count == 0 || frames[frames.Count - 1] != f) frames.Add(f);
		}
		Assert.True(frames.Count >= 5);
		// The first animation runs frame 0, 1, 2 and back to 0.
		Assert.Equal(new string[] { "penguinAnim0", "penguinAnim1", "penguinAnim2", "penguinAnim1", "penguinAnim0" }, frames.GetRange(0, 5));
	}
}
