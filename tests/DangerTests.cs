/*
 * Checks how energy, enemies, the snail slowdown, taps and falls change or end a run, by spawning
 * enemy prefabs near the player and stepping frames. enemy searches every level's enemy prefabs
 * for the first with the given tag. It places that enemy at x -1.5, in the player's z and dy away
 * from the player's y, or returns null when no prefab matches. until steps at most 120 frames and
 * stops early once its condition holds.
 */
using UnityEngine;
using Xunit;

public class DangerTests
{
	static Transform enemy(string tag, float dy)
	{
		foreach (Level level in GameControl.SP.levels)
		{
			foreach (Transform e in level.enemyPrefabs)
			{
				if (e.tag == tag) return Run.spawn(e, new Vector3(-1.5f, Run.player.position.y + dy, Run.player.position.z));
			}
		}
		return null;
	}

	static void until(System.Func<bool> done)
	{
		for (int i = 0; i < 120 && !done(); i++) Engine.frame();
	}

	[Fact]
	public void Energy_drops_by_one_a_second_only_while_playing_and_ends_the_run_at_0()
	{
		Run.game(false);
		// Before start, three seconds leave the energy at 60. After start, three seconds take it
		// to 56 or 57; the range allows for frame timing.
		Engine.seconds(3);
		Assert.Equal(60, GameControl.playerEnergy);
		Engine.clickButton("start");
		Run.clearRows();
		Engine.seconds(3);
		Assert.InRange(GameControl.playerEnergy, 56, 57);
		Assert.True(Engine.clickButton("pause"));
		int energy = GameControl.playerEnergy;
		Engine.seconds(3);
		Assert.Equal(energy, GameControl.playerEnergy);
		Assert.True(Engine.clickButton("play"));
		GameControl.playerEnergy = 1;
		Engine.seconds(1.1f);
		Assert.Equal(GameState.gameover, GameControl.gameState);
	}

	[Fact]
	public void Landing_on_an_enemy_squashes_and_removes_it()
	{
		Run.game();
		Run.clearRows();
		// Waits until the player falls faster than 1, so the seal placed 1.2 below is landed on
		// from above.
		until(() => Run.player.rigidbody.velocity.y < -1);
		Transform seal = enemy("seal", -1.2f);
		until(() => seal.localScale.y < 1);
		Assert.True(Run.player.rigidbody.velocity.y > 0);
		Engine.seconds(0.3f);
		Assert.True(seal == null);
		Assert.Equal(GameState.playing, GameControl.gameState);
	}

	[Theory]
	[InlineData("seagull")]
	[InlineData("seal")]
	[InlineData("ET")]
	public void A_hit_from_below_ends_the_run(string tag)
	{
		Run.game();
		Run.clearRows();
		// Rising faster than 5 with the enemy 4 above makes the contact a hit from below.
		until(() => Run.player.rigidbody.velocity.y > 5);
		Transform e = enemy(tag, 4);
		until(() => GameControl.gameState == GameState.gameover);
		Assert.Equal(GameState.gameover, GameControl.gameState);
		Assert.Equal("fail", GameControl.SP.soundFX.clip.name);
		Engine.frame();
		Assert.True(e == null);
	}

	[Fact]
	public void A_snail_slows_the_game_to_half_speed_for_3_game_seconds()
	{
		Run.game();
		Run.clearRows();
		until(() => Run.player.rigidbody.velocity.y > 5);
		enemy("snail", 4);
		until(() => GameControl.gameState == GameState.slowdown);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Engine.clickButton("pause"));
		Assert.Equal(GameState.slowdown, GameControl.gameState);
		// At time scale 0.5, 5.8 seconds are 2.9 game seconds and 6.2 seconds are 3.1. The two
		// checks bracket the 3-second slowdown.
		Engine.seconds(5.8f);
		Assert.Equal(GameState.slowdown, GameControl.gameState);
		Engine.seconds(0.4f);
		Assert.Equal(GameState.playing, GameControl.gameState);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Tapping_an_enemy_removes_it()
	{
		GameControl game = Run.game();
		Run.clearRows();
		Transform camera = game.transform;
		// The enemy is placed 5 units above the camera centre, which the click below targets.
		Transform e = Run.spawn(game.levels[0].enemyPrefabs[0], new Vector3(-1.5f, camera.position.y + 5, 0));
		// Orthographic size 10: 20 world units fill the 960 pixels.
		Engine.click(320, 480 - 5 * 960 / 20f);
		Engine.seconds(0.3f);
		Assert.True(e == null);
	}

	[Fact]
	public void A_fall_below_the_camera_ends_the_run_the_camera_follows_and_the_player_is_removed()
	{
		Run.game();
		Bot.play(10);
		Assert.True(Run.player.position.y > 60);
		Run.clearRows();
		until(() => GameControl.gameState == GameState.gameover);
		float top = GameControl.SP.transform.position.y;
		// The run has ended with the player more than a background height below the camera. After
		// that the camera is seen lower than where it stopped.
		Assert.True(Run.player.position.y < top - GameControl.SP.backgroundHeight);
		until(() => Run.player == null);
		Assert.True(Run.player == null);
		Assert.True(GameControl.SP.transform.position.y < top);
	}
}
