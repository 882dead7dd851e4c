/*
 * Climbs through the Game scene with Bot.steer to check the order of level backgrounds, the music
 * and the wrap back to the first level. climb saves a volume and fixes the random seed at 3, so
 * rows come out the same on each run. It then loads Game and clicks start. level reads
 * GameControl's private currLevel through Run.get.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static GameControl climb(float volume)
	{
		Scenes.start();
		PlayerPrefs.SetFloat("volume", volume);
		Random.seed = 3;
		Engine.loadScene("Game");
		Engine.frame();
		Engine.clickButton("start");
		return GameControl.SP;
	}

	static int level { get { return Run.get<int>(GameControl.SP, "currLevel"); } }

	[Fact]
	public void Levels_follow_each_other_with_their_backgrounds_and_music_and_wrap_to_the_first_with_everything_on()
	{
		GameControl game = climb(1);
		List<string> textures = new List<string>();
		float wrappedAt = 0;
		for (int i = 0; i < 900 && wrappedAt == 0; i++)
		{
			Bot.steer();
			Engine.frame();
			foreach (Transform b in Run.get<ArrayList>(game, "backgrounds"))
			{
				string name = b.renderer.material.mainTexture.name + (b.GetComponent<Background>().willMove ? " moves" : " stays");
				if (!textures.Contains(name)) textures.Add(name);
			}
			if (level == 1 && game.bgMusic2.volume == 1) Assert.Equal("spaceMusic", game.bgMusic2.clip.name);
			// The wrap counts once the level is 0 again and isLooped is set; the height at that
			// point must be above 250.
			if (level == 0 && Run.get<bool>(game, "isLooped")) wrappedAt = Run.player.position.y;
		}
		Assert.Equal(new string[] { "sky1 moves", "sky2 moves", "sky3 moves", "sky4 moves", "sky5 moves", "skyToSpace moves", "space1 stays", "space2 stays" }, textures);
		Assert.Equal(100, game.levels[1].levelStartHeight, 1);
		Assert.True(wrappedAt > 250);
		Assert.Equal(0, game.bgMusic1.volume);
		// bgMusic1 is silent at the wrap and must fade back to 1 within 300 frames.
		for (int i = 0; i < 300 && game.bgMusic1.volume < 1; i++)
		{
			Bot.steer();
			Engine.frame();
		}
		Assert.Equal(1, game.bgMusic1.volume);
		Assert.Equal("skyMusic", game.bgMusic1.clip.name);
		// After the wrap, the rows include boxes tagged moving.
		Assert.Contains(Engine.findAll<JumpBox>(), b => b.tag == "moving");
		Run.clean();
	}

	[Fact]
	public void With_no_saved_volume_the_loading_scene_and_the_game_play_at_full_volume()
	{
		Scenes.start();
		Engine.seconds(0.6f);
		Assert.Equal(1, Engine.find<Loading>().audio.volume);
		Engine.loadScene("Game");
		Engine.frame();
		Assert.Equal(new float[] { 1, 1, 1 }, new float[] { GameControl.SP.bgMusic1.volume, GameControl.SP.soundFX.volume, GameControl.SP.enemySoundFX.volume });
	}

	[Fact]
	public void Music_cross_fades_only_when_the_saved_volume_is_exactly_1()
	{
		GameControl game = climb(0.5f);
		for (int i = 0; i < 300 && level == 0; i++)
		{
			Bot.steer();
			Engine.frame();
		}
		Assert.Equal(1, level);
		// With volume 0.5 the space music is loaded but stays silent, and the sky music keeps 0.5.
		Bot.play(4);
		Assert.Equal("spaceMusic", game.bgMusic2.clip.name);
		Assert.Equal(0, game.bgMusic2.volume);
		Assert.Equal(0.5f, game.bgMusic1.volume);
	}
}
