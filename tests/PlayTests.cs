/*
 * Checks steering, jumping, the camera, row spawning, clean-up and box behaviour in the Game scene
 * by stepping frames and spawning prefabs near the player. move gets the player's Playermovement,
 * and below gives a point dy under the player. untilFalling runs two loops of at most 90 frames:
 * first for an upward speed, then for isFalling with a downward one, so a box placed below gets
 * landed on.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class PlayTests
{
	static Playermovement move { get { return Run.player.GetComponent<Playermovement>(); } }

	/// <summary>Waits for the player to bounce and come down again.</summary>
	static void untilFalling()
	{
		for (int i = 0; i < 90 && Run.player.rigidbody.velocity.y <= 0; i++) Engine.frame();
		for (int i = 0; i < 90 && !(move.isFalling && Run.player.rigidbody.velocity.y < 0); i++) Engine.frame();
	}

	static Vector3 below(float dy) { return Run.player.position - new Vector3(0, dy, 0); }

	[Fact]
	public void Player_moves_by_tilt_on_a_device_and_by_the_axis_in_the_editor_within_z_5()
	{
		Run.game();
		Application.isEditor = true;
		Input.axes["Horizontal"] = 1;
		Engine.frame();
		Assert.Equal("jumpUpRight", Run.player.animation.playing);
		// Axis 1 moves the player toward negative z: one frame gives -5/30, and after 1.1 more
		// seconds z is held at -5.
		Assert.Equal(-5 / 30f, Run.player.position.z, 3);
		Engine.seconds(1.1f);
		Assert.Equal(-5, Run.player.position.z);
		Application.isEditor = false;
		// On a device, a tilt with x 0.1 drives z to the other limit, 5.
		Input.acceleration = new Vector3(0.1f, 0.9f, 0);
		Engine.seconds(0.3f);
		Assert.Equal(5, Run.player.position.z);
		Run.clean();
	}

	[Fact]
	public void Landing_jumps_with_the_box_values_or_the_default_ones_and_plays_the_jump_sound()
	{
		GameControl game = Run.game();
		Run.clearRows();
		Engine.seconds(0.5f);
		// The first landing uses the default drag 5 and plays the jump sound.
		Assert.Equal(5, Run.player.rigidbody.drag);
		Assert.True(Run.player.rigidbody.velocity.y > 0);
		Assert.Equal("jump", game.soundFX.clip.name);
		untilFalling();
		JumpBox box = Run.spawn(game.levels[0].platformPrefabs[0], below(1.2f)).GetComponent<JumpBox>();
		// The new box's values replace the defaults: landing on it gives drag 2 and an upward
		// speed above 20.
		box.velocity = 30;
		box.drag = 2;
		for (int i = 0; i < 30 && Run.player.rigidbody.drag != 2; i++) Engine.frame();
		Assert.Equal(2, Run.player.rigidbody.drag);
		Assert.True(Run.player.rigidbody.velocity.y > 20);
		Assert.False(move.isFalling);
	}

	[Fact]
	public void The_camera_follows_up_never_down_and_the_score_is_the_highest_height()
	{
		Run.game();
		Run.clearRows();
		Transform camera = GameControl.SP.transform;
		float lastCamera = camera.position.y, highest = GameGUI.score;
		for (int i = 0; i < 120; i++)
		{
			Engine.frame();
			// The camera y never drops between frames, and the score always equals the highest
			// player y so far.
			Assert.True(camera.position.y >= lastCamera);
			lastCamera = camera.position.y;
			highest = Mathf.Max(highest, Run.player.position.y);
			Assert.Equal(highest, GameGUI.score);
		}
		Assert.True(highest > 8);
		Assert.True(lastCamera > 8);
	}

	[Fact]
	public void Rows_are_spawned_to_25_above_the_player_each_on_its_own_x_slots()
	{
		Scenes.start();
		Engine.loadScene("Game");
		GameControl game = GameControl.SP;
		// These settings change before the first frame, so the first rows are spawned with them:
		// platformYDiff 0, at least 2 boxes per row and no enemies.
		game.platformYDiff = 0;
		game.levels[0].minPlatformsPerYPos = 2;
		game.levels[0].hasEnemies = false;
		Engine.frame();
		Hashtable rows = new Hashtable();
		foreach (JumpBox box in Engine.findAll<JumpBox>())
		{
			float y = box.transform.position.y;
			if (!rows.ContainsKey(y)) rows[y] = new ArrayList();
			ArrayList slots = (ArrayList)rows[y];
			// A slot is z halved and rounded, so z 4 is slot 2 and z -4 is slot -2. No two boxes
			// in a row may share a slot.
			int slot = Mathf.RoundToInt(box.transform.position.z / 2);
			Assert.False(slots.Contains(slot));
			slots.Add(slot);
			Assert.InRange(y, 3, 26);
			Assert.NotEqual("moving", box.tag);
		}
		ArrayList heights = new ArrayList(rows.Keys);
		heights.Sort();
		for (int i = 1; i < heights.Count; i++)
		{
			// Rows are 3 to 5 apart with 2 or 3 boxes each, and the top row is above 21.
			Assert.InRange((float)heights[i] - (float)heights[i - 1], 3, 5);
			Assert.InRange(((ArrayList)rows[heights[i]]).Count, 2, 3);
		}
		Assert.True((float)heights[heights.Count - 1] > 21);
	}

	[Fact]
	public void Things_more_than_10_below_the_camera_are_removed_and_enemies_20_below()
	{
		GameControl game = Run.game();
		float camera = game.transform.position.y;
		Transform low = Run.spawn(game.coinPrefab, new Vector3(-1.5f, camera - 10.5f, 4));
		Transform kept = Run.spawn(game.coinPrefab, new Vector3(-1.5f, camera - 9.5f, 4));
		Transform enemy = Run.spawn(game.levels[0].enemyPrefabs[0], new Vector3(-1.5f, camera - 15, 4));
		Transform lowEnemy = Run.spawn(game.levels[0].enemyPrefabs[0], new Vector3(-1.5f, camera - 20.5f, 4));
		// The spawned items are added to GameControl's private coins and enemies lists, which the
		// removal check is expected to go through.
		Run.get<ArrayList>(game, "coins").AddRange(new Transform[] { low, kept });
		Run.get<ArrayList>(game, "enemies").AddRange(new Transform[] { enemy, lowEnemy });
		Engine.frame();
		// Coins are removed at 10.5 below and kept at 9.5. Enemies are kept at 15 below and
		// removed at 20.5.
		Assert.True(low == null && lowEnemy == null);
		Assert.True(kept != null && enemy != null);
	}

	[Fact]
	public void Spring_and_orange_boxes_are_solid_only_while_the_player_falls_from_above()
	{
		GameControl game = Run.game();
		Run.clearRows();
		Collider spring = Run.spawn(game.springPrefab, below(3)).collider;
		Transform orange = Run.spawn(game.levels[0].platformPrefabs[0], below(3));
		orange.GetComponent<JumpBox>().jumpBoxType = JumpBoxType.orange;
		Engine.frame();
		// Both boxes start enabled. After the player has risen for half a second, moving them 3
		// below again turns both off.
		Assert.True(spring.enabled && orange.collider.enabled);
		Engine.seconds(0.5f);
		Assert.False(move.isFalling);
		spring.transform.position = below(3);
		orange.position = below(3);
		Engine.frame();
		Assert.False(spring.enabled || orange.collider.enabled);
	}

	[Fact]
	public void A_breakable_box_plays_break_and_is_removed_when_it_ends()
	{
		GameControl game = Run.game();
		Run.clearRows();
		untilFalling();
		Transform box = Run.spawn(game.levels[0].platformPrefabs[1], below(1.2f));
		// The second platform prefab plays break on landing and is gone within 0.4 seconds.
		for (int i = 0; i < 30 && box.animation.playing == null; i++) Engine.frame();
		Assert.Equal("break", box.animation.playing);
		Assert.True(box != null);
		Engine.seconds(0.4f);
		Assert.True(box == null);
	}

	[Fact]
	public void Movers_move_between_their_bounds_only_while_playing_or_slowed_down()
	{
		GameControl game = Run.game();
		Run.clearRows();
		Transform across = Run.spawn(game.movingPlatformHorizontalPrefab, new Vector3(0, 40, 0));
		Transform up = Run.spawn(game.movingPlatformVerticalPrefab, new Vector3(0, 44, 4));
		up.GetComponent<JumpBox>().minPosY = 44;
		up.GetComponent<JumpBox>().maxPosY = 47;
		float minZ = 0, maxZ = 0, minY = 44, maxY = 44;
		for (int i = 0; i < 150; i++)
		{
			Engine.frame();
			minZ = Mathf.Min(minZ, across.position.z);
			maxZ = Mathf.Max(maxZ, across.position.z);
			minY = Mathf.Min(minY, up.position.y);
			maxY = Mathf.Max(maxY, up.position.y);
		}
		// Over 150 frames the horizontal mover reaches about z -5 and 5, and the vertical one
		// stays between its set bounds of 44 and 47.
		Assert.InRange(minZ, -5.2f, -4.8f);
		Assert.InRange(maxZ, 4.8f, 5.2f);
		Assert.InRange(minY, 43.8f, 44);
		Assert.InRange(maxY, 46.8f, 47.2f);
		game.slowDownGame();
		Vector3 at = across.position;
		Engine.frame();
		// While slowed down the mover still moves. After GameOver its z stays the same for half a
		// second.
		Assert.NotEqual(at.z, across.position.z);
		game.GameOver();
		at = across.position;
		Engine.seconds(0.5f);
		Assert.Equal(at.z, across.position.z);
	}
}
