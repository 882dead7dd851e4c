/*
 * Spawns coins, fish and springs at the player to check coin counts, energy and the rocket.
 * atPlayer gives x -1.5 with the player's y and z. rocket finds the spawned rocket by its clone
 * name.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class PickupTests
{
	static Vector3 atPlayer { get { return new Vector3(-1.5f, Run.player.position.y, Run.player.position.z); } }

	[Fact]
	public void A_coin_adds_to_the_count_and_is_removed()
	{
		GameControl game = Run.game();
		Run.clearRows();
		Transform coin = Run.spawn(game.coinPrefab, atPlayer);
		Engine.frame();
		Assert.Equal(1, GameControl.coinCount);
		Assert.True(coin == null);
		Assert.Equal("coin", game.soundFX.clip.name);
	}

	static Transform rocket { get { return Engine.findAll<Renderer>().Find(r => r.name == "rocket(Clone)").transform; } }

	[Fact]
	public void The_coin_that_reaches_the_threshold_brings_the_rocket_which_boosts_and_drops_away_when_the_player_falls_after_a_bounce()
	{
		GameControl game = Run.game();
		Run.clearRows();
		GameControl.coinCount = 8;
		// Nine coins reach the threshold. The coin picked up then resets the count to 0 and brings
		// the rocket.
		Assert.False(game.reachConvertRocket());
		GameControl.coinCount = 9;
		Assert.True(game.reachConvertRocket());
		Run.spawn(game.coinPrefab, atPlayer);
		Engine.frame();
		Assert.Equal(0, GameControl.coinCount);
		Transform r = rocket;
		// The rocket starts below the player. Within 0.3 seconds it is attached and parented to
		// the player, which gets drag 2.
		Assert.True(r.position.y < Run.player.position.y);
		Engine.seconds(0.3f);
		Assert.True(game.currAttachToRocket);
		Assert.Equal(Run.player, r.parent);
		Assert.Equal(2, Run.player.rigidbody.drag);
		float y = Run.player.position.y;
		Engine.seconds(1);
		// One second on the rocket lifts the player more than 20 units.
		Assert.True(Run.player.position.y > y + 20);
		// A bounce while on the rocket: the rocket drops away once the player starts falling.
		Run.spawn(game.levels[0].platformPrefabs[0], Run.player.position);
		Engine.seconds(1);
		Assert.False(game.currAttachToRocket);
		Assert.True(r.parent == null && r.position.y < Run.player.position.y);
		Engine.seconds(0.3f);
		Assert.True(r == null);
	}

	[Fact]
	public void A_rocket_taken_while_falling_drops_away_after_3_seconds()
	{
		GameControl game = Run.game();
		Run.clearRows();
		GameControl.coinCount = 9;
		Run.spawn(game.coinPrefab, atPlayer);
		Engine.seconds(0.3f);
		Assert.True(game.currAttachToRocket);
		// The rocket attaches within the first 0.3 seconds, is still on at 3.2 seconds and is off
		// by 3.4.
		Engine.seconds(2.9f);
		Assert.True(game.currAttachToRocket);
		Engine.seconds(0.2f);
		Assert.False(game.currAttachToRocket);
	}

	[Fact]
	public void A_coin_while_the_rocket_is_on_counts_and_gives_energy_and_the_count_restarts_at_the_threshold()
	{
		GameControl game = Run.game();
		Run.clearRows();
		game.currAttachToRocket = true;
		GameControl.playerEnergy = 10;
		GameControl.coinCount = 5;
		Run.spawn(game.coinPrefab, atPlayer);
		Engine.frame();
		// With the rocket on, the coin leaves the count at 5 and adds 15 energy, taking 10 to 25.
		Assert.Equal(5, GameControl.coinCount);
		Assert.Equal(25, GameControl.playerEnergy);
		GameControl.coinCount = 9;
		game.addCoin();
		// Reaching the threshold here resets the count but spawns no rocket.
		Assert.Equal(0, GameControl.coinCount);
		Assert.Null(Engine.findAll<Renderer>().Find(r => r.name == "rocket(Clone)"));
	}

	[Fact]
	public void A_fish_gives_a_quarter_of_the_energy_up_to_the_maximum()
	{
		GameControl game = Run.game();
		Run.clearRows();
		GameControl.playerEnergy = 20;
		Transform fish = Run.spawn(game.fishPrefab, atPlayer);
		Engine.frame();
		// 20 plus 15 gives 35. From 50, the same pickup is capped at 60.
		Assert.Equal(35, GameControl.playerEnergy);
		Assert.True(fish == null);
		GameControl.playerEnergy = 50;
		Run.spawn(game.fishPrefab, atPlayer);
		Engine.frame();
		Assert.Equal(60, GameControl.playerEnergy);
	}

	[Fact]
	public void A_spring_plays_its_animation_and_throws_the_player_up()
	{
		GameControl game = Run.game();
		Run.clearRows();
		// Waits until the player falls faster than 1, then places the spring 1 below it at x -0.8.
		for (int i = 0; i < 90 && Run.player.rigidbody.velocity.y > -1; i++) Engine.frame();
		Transform spring = Run.spawn(game.springPrefab, new Vector3(-0.8f, Run.player.position.y - 1, Run.player.position.z));
		for (int i = 0; i < 30 && spring.animation.playing == null; i++) Engine.frame();
		Assert.Equal("spring", spring.animation.playing);
		Assert.Equal("spring", game.soundFX.clip.name);
		// The spring leaves drag 4 and an upward speed above 50.
		Assert.Equal(4, Run.player.rigidbody.drag);
		Assert.True(Run.player.rigidbody.velocity.y > 50);
	}
}
