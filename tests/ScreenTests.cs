/*
 * These tests drive the Game scene one Engine frame at a time and check what was drawn in
 * GUI.screen: the start screen, the HUD layout, pause, the game over screen with its counting
 * scores, and the saved scores. The x and y helpers read the first drawn item with a given name.
 * gameOver ends the run and waits for the retry button. Saved scores are read back through
 * BlurstEncryption to show that they are stored encrypted.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	/// <summary>
	/// Indexing [0] throws ArgumentOutOfRangeException when nothing of that name was drawn.
	/// </summary>
	static float x(string name) { return Run.drawn(name)[0].rect.x; }
	static float y(string name) { return Run.drawn(name)[0].rect.y; }

	/// <summary>Ends the run of a player standing near the floor and waits for the game over screen.</summary>
	static void gameOver()
	{
		GameControl.SP.GameOver();
		// 90 frames is about three seconds at Run's 30 frames per second, which bounds the wait if
		// retry never appears.
		for (int i = 0; i < 90 && !Run.shows("retry"); i++) Engine.frame();
	}

	[Fact]
	public void The_start_screen_freezes_time_and_shows_the_button_the_device_frames_and_the_tutorial()
	{
		Run.game(false);
		Assert.Equal(GameState.start, GameControl.gameState);
		// An unchanged Time.time after 40 frames shows that the start screen freezes time.
		float time = Time.time;
		List<string> frames = new List<string>();
		for (int i = 0; i < 40; i++)
		{
			Engine.frame();
			string f = GUI.screen.Find(d => d.name.StartsWith("iPhone")).name;
			// Only changes are recorded, so the list holds the sequence of device frames rather
			// than every frame.
			if (frames.Count == 0 || frames[frames.Count - 1] != f) frames.Add(f);
		}
		Assert.Equal(new string[] { "iPhone0", "iPhone1", "iPhone2", "iPhone0" }, frames);
		Assert.Equal(time, Time.time);
		Assert.True(Run.shows("grayScreen") && Run.shows("inGameTutorial") && Run.shows("startButton"));
		Assert.True(Engine.clickButton("start"));
		Assert.Equal(GameState.playing, GameControl.gameState);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void The_HUD_shows_the_score_best_score_energy_coins_and_pause_button()
	{
		Run.game();
		Run.clearRows();
		GameGUI.score = 305;
		GameControl.coinCount = 1234;
		Engine.frame();
		// For a score of 305, each digit is drawn as achieve plus the digit, 40 apart from x 80.
		// The coin digits of 1234 are 20 apart.
		Assert.Equal(new float[] { 80, 120, 160 }, new float[] { x("achieve3"), x("achieve0"), x("achieve5") });
		Assert.Equal(3, GUI.screen.FindAll(d => d.name.StartsWith("achieve")).Count);
		Assert.Equal(new float[] { 555, 575, 595 }, new float[] { x("coinNumber2"), x("coinNumber3"), x("coinNumber4") });
		Assert.Equal(70, y("highscore"));
		// The best-score label reads "0" because no best score is stored yet.
		Assert.Equal("0", GUI.screen.Find(d => d.kind == "label").name);
		Assert.Equal(795, y("pause"));
		// Each pair is an energy value and the energy image expected for it. The pairs pin the
		// boundaries at 30/31 and 15/16, and 0 shows energy0.
		int[,] steps = { { 60, 4 }, { 31, 3 }, { 30, 2 }, { 16, 2 }, { 15, 1 }, { 0, 0 } };
		for (int i = 0; i < steps.GetLength(0); i++)
		{
			GameControl.playerEnergy = steps[i, 0];
			Engine.frame();
			Assert.True(Run.shows("energy" + steps[i, 1]), "energy " + steps[i, 0]);
		}
	}

	[Fact]
	public void Offline_the_pause_button_sits_80_lower()
	{
		Scenes.start();
		iPhoneSettings.internetReachability = iPhoneNetworkReachability.NotReachable;
		Engine.loadScene("Game");
		Engine.frame();
		Engine.clickButton("start");
		// When offline, pause sits at 875 instead of the online 795.
		Assert.Equal(875, y("pause"));
	}

	[Fact]
	public void Score_digits_start_at_the_first_slot_whatever_the_score()
	{
		Run.game();
		Run.clearRows();
		float[] scores = { 7, 42, 1000000 };
		string[] first = { "achieve7", "achieve4", "achieve1" };
		// 7, 42 and 1000000 have 1, 2 and 7 digits. Each is left-aligned at 80, so seven digits
		// end at 80 + 40 × 6 = 320.
		int[] count = { 1, 2, 7 };
		for (int i = 0; i < scores.Length; i++)
		{
			GameGUI.score = scores[i];
			Engine.frame();
			Assert.Equal(80, x(first[i]));
			// The y == 10 filter keeps only the score digits.
			List<GUI.Drawn> digits = GUI.screen.FindAll(d => d.name.StartsWith("achieve") && d.rect.y == 10);
			Assert.Equal(count[i], digits.Count);
			Assert.Equal(80 + 40 * (count[i] - 1), digits[digits.Count - 1].rect.x);
		}
	}

	[Fact]
	public void Pause_freezes_the_game_and_play_resumes_it()
	{
		Run.game();
		Assert.True(Engine.clickButton("pause"));
		Assert.Equal(GameState.pause, GameControl.gameState);
		Assert.Equal(0, Time.timeScale);
		Vector3 at = Run.player.position;
		Engine.seconds(1);
		Assert.Equal(at, Run.player.position);
		Assert.True(Run.shows("pauseBG") && Run.shows("home") && Run.shows("achievement"));
		Assert.True(Engine.clickButton("play"));
		Assert.Equal(GameState.playing, GameControl.gameState);
		Engine.frame();
		// One frame after play is enough for the player to move again.
		Assert.NotEqual(at, Run.player.position);
	}

	[Theory]
	[InlineData("home", "Home")]
	[InlineData("achievement", "Achievement")]
	public void Pause_menu_buttons_save_the_scores_and_leave(string button, string scene)
	{
		Run.game();
		GameGUI.score = 12.4f;
		Engine.clickButton("pause");
		Assert.True(Engine.clickButton(button));
		Assert.Equal(1, Time.timeScale);
		// 12.4 is saved as "12" and later 41.6 as "42", so the saved score is rounded.
		Assert.Equal("12", BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore")));
		Assert.Equal(scene, Run.nextScene(1));
	}

	[Fact]
	public void The_lite_pause_menu_has_home_and_play_only()
	{
		Scenes.isLiteVersion = true;
		try
		{
			Run.game();
		}
		finally
		{
			// The lite flag is reset right after setup so that later tests run the full version
			// even if setup throws.
			Scenes.isLiteVersion = false;
		}
		Engine.clickButton("pause");
		Assert.False(Run.shows("achievement"));
		Assert.Equal(new float[] { 190, 320 }, new float[] { x("home"), x("play") });
	}

	[Fact]
	public void Game_over_brings_in_the_screen_then_counts_the_scores_up_with_the_score_sound()
	{
		Scenes.start();
		// The total of 1000 is stored before Game loads so that the game over screen counts up
		// from it.
		PlayerPrefs.SetString("TotalScore", BlurstEncryption.Encrypt("1000"));
		Engine.loadScene("Game");
		Engine.frame();
		Engine.clickButton("start");
		Run.clearRows();
		GameGUI.score = 123;
		GameControl.SP.GameOver();
		Engine.frame();
		// Game over removes the player at once.
		Assert.True(Run.player == null);
		float mountain = 960;
		AudioSource sound = GameControl.SP.soundFX;
		while (!Run.shows("retry"))
		{
			Engine.frame();
			// The mountain2 art only slides upward from 960 to 0, with penguinBig showing
			// throughout.
			if (!Run.shows("mountain2")) continue;
			Assert.True(y("mountain2") <= mountain);
			mountain = y("mountain2");
			Assert.True(Run.shows("penguinBig"));
		}
		Assert.Equal(0, mountain);
		Assert.InRange(y("penguinBig"), 725, 741);
		Assert.True(sound.clip.name == "score" && sound.loop && sound.isPlaying);
		List<string> shown = new List<string>();
		for (int i = 0; i < 20; i++)
		{
			Engine.frame();
			string s = "";
			// Substring(11) drops the "scoreNumber" prefix and keeps each drawn digit, joined in
			// draw order.
			foreach (GUI.Drawn d in GUI.screen) if (d.name.StartsWith("scoreNumber")) s += d.name.Substring(11);
			shown.Add(s);
		}
		// This run's score then the total, each digit in its final place.
		Assert.Equal("100" + "0000", shown[0]);
		Assert.Contains("1231000", shown);
		Assert.Contains("1231100", shown);
		// The final text is the run score 123 followed by the total 1123, which is 1000 + 123.
		Assert.Equal("1231123", shown[19]);
		// The looping score sound must stop once both counts finish.
		Assert.False(sound.isPlaying || sound.loop);
		Assert.Equal(new float[] { 253, 298, 343 }, new float[] { Run.drawn("scoreNumber1")[0].rect.x, Run.drawn("scoreNumber2")[0].rect.x, Run.drawn("scoreNumber3")[0].rect.x });
		string lizard = GUI.screen.Find(d => d.name.StartsWith("lizard")).name;
		Engine.seconds(0.3f);
		// The lizard art must change frame within 0.3 seconds.
		Assert.NotEqual(lizard, GUI.screen.Find(d => d.name.StartsWith("lizard")).name);
		Run.clean();
	}

	[Fact]
	public void Counters_step_by_the_largest_power_of_ten_below_the_target()
	{
		Run.game();
		Run.clearRows();
		GameGUI.score = 12345;
		gameOver();
		GameGUI gui = GameGUI.SP;
		List<float> steps = new List<float>();
		for (int i = 0; i < 20; i++)
		{
			// scoreAnim is not public, so it is read through reflection.
			float s = Run.get<float>(gui, "scoreAnim");
			if (steps.Count == 0 || steps[steps.Count - 1] != s) steps.Add(s);
			Engine.frame();
		}
		// The count starts at the largest power of ten below the target and adds that step until
		// the next step would pass the target, then moves to the next smaller power. For 12345
		// that is 10000 to 12000, then 12100 to 12300, then 12310 to 12340, then 12341 to 12345.
		// IndexOf skips any frames before 10000.
		Assert.Equal(new float[] { 10000, 11000, 12000, 12100, 12200, 12300, 12310, 12320, 12330, 12340, 12341, 12342, 12343, 12344, 12345 }, steps.GetRange(steps.IndexOf(10000), 15));
	}

	[Theory]
	[InlineData("retry", "Game")]
	[InlineData("failHome", "Home")]
	[InlineData("failAchievement", "Achievement")]
	public void Game_over_buttons_lead_where_they_say(string button, string scene)
	{
		Run.game();
		Run.clearRows();
		gameOver();
		Assert.True(Engine.clickButton(button));
		Engine.seconds(0.3f);
		Assert.Equal(scene, Engine.sceneName);
		// Retry reloads Game back at its start screen.
		if (scene == "Game") Assert.Equal(GameState.start, GameControl.gameState);
	}

	[Fact]
	public void Scores_are_saved_encrypted_once_per_run_and_the_next_run_shows_the_best()
	{
		Run.game();
		Run.clearRows();
		// Before the first game over nothing is saved, and GetString returns "".
		Assert.Equal("", PlayerPrefs.GetString("TotalScore"));
		GameGUI.score = 41.6f;
		gameOver();
		GameGUI.score = 500;
		// A second check in the same run with 500 must leave the best score at 42, so saving
		// happens once per run.
		GameGUI.SP.CheckHighscore();
		string stored = PlayerPrefs.GetString("BestScore");
		Assert.NotEqual("42", stored);
		Assert.Equal("42", BlurstEncryption.Decrypt(stored));
		Assert.Equal("42", BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore")));
		Engine.clickButton("retry");
		Run.nextScene(1);
		Engine.clickButton("start");
		Assert.Equal("42", GUI.screen.Find(d => d.kind == "label").name);
		GameGUI.score = 10;
		gameOver();
		// The total adds up across runs, 42 + 10 = 52, while the best score stays 42 because 10 is
		// lower.
		Assert.Equal("52", BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore")));
		Assert.Equal("42", BlurstEncryption.Decrypt(PlayerPrefs.GetString("BestScore")));
	}

	[Fact]
	public void A_first_player_gets_a_unique_id_from_the_time_and_a_random_number()
	{
		Run.game(false);
		string uid = PlayerPrefs.GetString("UID");
		Assert.Matches("^[0-9A-F]{8}-[0-9A-F]{8}$", uid);
		// The first hex part must match the seconds since 1970-01-01 08:00 UTC, within 5 seconds
		// before and 1 second after now.
		double seconds = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
		Assert.InRange(System.Convert.ToInt64(uid.Substring(0, 8), 16), seconds - 5, seconds + 1);
		Engine.loadScene("Game");
		// Reloading the scene keeps the existing UID.
		Assert.Equal(uid, PlayerPrefs.GetString("UID"));
	}
}
