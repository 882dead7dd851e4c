/*
 * These tests cover how prizes flow from the Home scene into the Game scene. Online, Home fetches
 * a prize list and writes each prize's fields to PlayerPrefs keys ending in the prize name.
 * Offline, or when the request fails, Home leaves the stored keys alone. Game reads the stored
 * total and currPrize to show the next prize on the HUD, pause for its achievement, and pick the
 * game over art. gameWithPrizes keeps the needed order: a Home frame first, then the total and
 * index, then Game is started.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class PrizeTests
{
	/// <summary>Home fetches the prize list; then the game starts with the stored total.</summary>
	static void gameWithPrizes(float total, int currPrize)
	{
		// A Home frame must run before Game loads so that the prize keys exist; Run.scene also
		// resets everything through Scenes.start.
		Run.scene("Home");
		Engine.frame();
		// The total is stored encrypted because the game reads it through BlurstEncryption; "" +
		// total turns 290 into "290".
		PlayerPrefs.SetString("TotalScore", BlurstEncryption.Encrypt("" + total));
		// In the cases below the HUD shows the prize after currPrize: -1 shows cup, 1 shows trip,
		// and 2 leaves no trophy.
		PlayerPrefs.SetInt("currPrize", currPrize);
		Engine.loadScene("Game");
		Engine.frame();
		Engine.clickButton("start");
		// Clearing the rows leaves nothing near the player that could end the run during a test.
		Run.clearRows();
	}

	[Fact]
	public void Online_the_home_scene_stores_the_prize_list_and_keeps_what_was_claimed()
	{
		Scenes.start();
		// These flags are preset to check that refreshing the list keeps them "True", while fields
		// not preset are written as "False".
		PlayerPrefs.SetString("prizeClaimedcup", "True");
		PlayerPrefs.SetString("prizeShowAchievementbear", "True");
		Engine.loadScene("Home");
		Engine.frames(2);
		// Each prize name is followed by a comma, including the last one.
		Assert.Equal("cup,bear,trip,", PlayerPrefs.GetString("prizes"));
		Assert.Equal("True", PlayerPrefs.GetString("loadPrize"));
		Assert.Equal(1000, PlayerPrefs.GetFloat("prizeHeightbear"));
		Assert.Equal("prizeTrip,", PlayerPrefs.GetString("prizeSpritestrip"));
		Assert.Equal("trophyCupSmall", PlayerPrefs.GetString("prizeTrophySmallcup"));
		Assert.Equal("achievementBear", PlayerPrefs.GetString("prizeInGameAchievementbear"));
		Assert.Equal("certificateTrip", PlayerPrefs.GetString("prizeCertificatetrip"));
		Assert.Equal("True", PlayerPrefs.GetString("prizeClaimedcup"));
		Assert.Equal("False", PlayerPrefs.GetString("prizeClaimedbear"));
		Assert.Equal("True", PlayerPrefs.GetString("prizeShowAchievementbear"));
		Assert.Equal("False", PlayerPrefs.GetString("prizeShowAchievementcup"));
		Assert.Equal("False", PlayerPrefs.GetString("prizeFinishLoadingcup"));
	}

	[Fact]
	public void Offline_the_home_scene_fetches_nothing()
	{
		Scenes.start();
		iPhoneSettings.internetReachability = iPhoneNetworkReachability.NotReachable;
		Engine.loadScene("Home");
		Engine.frames(2);
		Assert.False(PlayerPrefs.HasKey("prizes") || PlayerPrefs.HasKey("loadPrize"));
	}

	[Fact]
	public void A_failed_list_request_keeps_the_stored_list()
	{
		Scenes.start();
		PlayerPrefs.SetString("prizes", "cup,");
		// The server answers only a different URL, so the prize request fails.
		WWW.server = new Shop("http://www.shop.example/other.txt", "prizes.txt").answer;
		Engine.loadScene("Home");
		Engine.frames(2);
		Assert.Equal("cup,", PlayerPrefs.GetString("prizes"));
		// loadPrize is written only when a list was stored.
		Assert.False(PlayerPrefs.HasKey("loadPrize"));
	}

	[Fact]
	public void Prize_fields_are_split_by_bars_and_a_line_without_its_newline_is_left_out_whatever_the_decimal_separator()
	{
		string file = Path.GetTempFileName();
		// Each line has eleven bar-separated fields. The second line has no trailing newline, so
		// the test expects it to be dropped.
		File.WriteAllText(file, "a|12.5|s,|u,|p,|False|ts|tb|ig|ce|False\nb|20|s,|u,|p,|False|ts|tb|ig|ce|False");
		Scenes.start();
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		// With a comma decimal separator, "12.5" must still read as 12.5, so the height must not
		// be parsed with the current culture.
		CultureInfo.CurrentCulture = comma;
		WWW.server = new Shop(Scenes.prizeURL, file).answer;
		Engine.loadScene("Home");
		Engine.frames(2);
		File.Delete(file);
		Assert.Equal("a,", PlayerPrefs.GetString("prizes"));
		Assert.Equal(12.5f, PlayerPrefs.GetFloat("prizeHeighta"));
		Assert.Equal("ce", PlayerPrefs.GetString("prizeCertificatea"));
		// Prize b came from the unterminated line, so none of its keys are written.
		Assert.False(PlayerPrefs.HasKey("prizeHeightb"));
	}

	[Fact]
	public void In_play_the_HUD_shows_the_next_prize_and_reaching_it_shows_its_achievement_once()
	{
		gameWithPrizes(290, -1);
		Assert.Equal(5, Run.drawn("trophyCupSmall")[0].rect.y);
		Assert.Equal(60, Run.drawn("achievementBar")[0].rect.y);
		// The arrow maps progress toward 300 onto y 255 down to 30. For example, a total of 290
		// with a score of 0 gives 255 - 217.5 = 37.5, with a tolerance of one decimal place.
		Assert.Equal(255 - 225 * (290 + GameGUI.score) / 300, Run.drawn("achievementArrow")[0].rect.y, 1);
		// Adding 10 to the total of 290 reaches 300, which triggers the cup achievement.
		GameGUI.score = 10;
		Engine.frames(2);
		Assert.Equal(GameState.achievement, GameControl.gameState);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Run.shows("achievementCup"));
		// The three big achievement images sit 50 apart.
		Assert.Equal(new float[] { 245, 295, 345 }, GUI.screen.FindAll(d => d.name.StartsWith("achieveBig")).ConvertAll(d => d.rect.x).ToArray());
		Assert.True(Engine.clickButton("play"));
		Assert.Equal(GameState.playing, GameControl.gameState);
		// A further second of play must not reopen the achievement, so it is shown only once.
		Engine.seconds(1);
		Assert.Equal(GameState.playing, GameControl.gameState);
	}

	[Fact]
	public void The_prize_achievement_button_saves_the_scores_and_loads_Achievement()
	{
		gameWithPrizes(290, -1);
		GameGUI.score = 20;
		Engine.frames(2);
		Assert.True(Engine.clickButton("achievement"));
		// The saved total is 290 + 20 = 310.
		Assert.Equal("310", BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore")));
		Assert.Equal("Achievement", Engine.sceneName);
		// Leaving the scene must restore the time scale that the achievement screen set to 0.
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(1, "mountain", true)]
	[InlineData(2, "mountain2", false)]
	public void Game_over_shows_the_mountain_while_a_prize_is_left_and_mountain2_when_all_are_reached(int currPrize, string mountain, bool trophy)
	{
		gameWithPrizes(1500, currPrize);
		Assert.Equal(trophy, Run.shows("trophyTripSmall"));
		GameControl.SP.GameOver();
		// 1.5 seconds is enough for the game over screen to come in.
		Engine.seconds(1.5f);
		Assert.True(Run.shows(mountain));
		Assert.Equal(trophy, Run.shows("gameoverBar"));
	}
}
