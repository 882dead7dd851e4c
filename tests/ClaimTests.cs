/*
 * Drives the PlayerInformation claim form through simulated clicks, typing and drags, and checks
 * what it draws, saves in PlayerPrefs and posts. Each test builds the form with form, which resets
 * the game, seeds the store list, the prize and the encrypted total, then loads the scene for one
 * frame so the drawn controls can be found. Text fields are found by their order among the drawn
 * textfields: index 0 is the name and 1 the email.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClaimTests
{
	/// <summary>The claim form for the cup, with four stores and a stored total of 1000.</summary>
	static void form(bool online = true, System.Action saved = null)
	{
		Scenes.start();
		// Runs after the reset and before the scene loads, so values it saves are what the form
		// reads on its first frame.
		if (saved != null) saved();
		iPhoneSettings.internetReachability = online ? iPhoneNetworkReachability.ReachableViaWiFiNetwork : iPhoneNetworkReachability.NotReachable;
		PlayerPrefs.SetString("loadStore", "True");
		// Store ids are comma-separated with a trailing comma. Names and addresses are keyed by
		// prefix plus id, so id 12 reads storeName12 and storeAddress12.
		PlayerPrefs.SetString("stores", "11,12,13,14,");
		for (int i = 1; i <= 4; i++)
		{
			PlayerPrefs.SetString("storeName1" + i, "store" + i + "Name");
			PlayerPrefs.SetString("storeAddress1" + i, "store" + i + "Address");
		}
		PlayerPrefs.SetString("prize", "cup");
		PlayerPrefs.SetFloat("prizeHeightcup", 300);
		// The total is stored encrypted and decrypted again in the asserts: 1000 minus the cup
		// height of 300 leaves 700 after a claim.
		PlayerPrefs.SetString("TotalScore", BlurstEncryption.Encrypt("1000"));
		Engine.loadScene("PlayerInformation");
		Engine.frame();
	}

	static GUI.Drawn field(int i) { return GUI.screen.FindAll(d => d.kind == "textfield")[i]; }

	static void fill(int i, string text)
	{
		// Clicking the centre focuses the field, and typed text is appended to what it already
		// holds.
		Engine.click(field(i).rect.center.x, field(i).rect.center.y);
		Engine.type(text);
	}

	[Fact]
	public void The_form_shows_what_was_saved_and_limits_the_name_and_email()
	{
		form(true, () =>
		{
			PlayerPrefs.SetString("name", "Ann");
			PlayerPrefs.SetString("email", "ann@mail.example");
			PlayerPrefs.SetString("gender", "F");
			// Index 2 picks the third id, 13, which is why store3Name and store3Address show.
			PlayerPrefs.SetInt("locationInt", 2);
		});
		Assert.Equal("Ann", field(0).name);
		Assert.Equal("ann@mail.example", field(1).name);
		Assert.Equal(new string[] { "off", "on" }, GUI.screen.FindAll(d => d.kind == "toggle").ConvertAll(d => d.name).ToArray());
		Assert.True(Run.shows("store3Name") && Run.shows("store3Address"));
		// Three saved letters plus 17 typed are cut to 12 characters. The email, 16 saved plus 20
		// typed, is cut to 26.
		fill(0, "abcdefghijklmnopq");
		Assert.Equal("Annabcdefghi", field(0).name);
		fill(1, "12345678901234567890");
		Assert.Equal(26, field(1).name.Length);
	}

	[Fact]
	public void Gender_buttons_keep_one_of_the_two()
	{
		form();
		Assert.True(Engine.clickButton("isFemale"));
		// The toggles are listed male first, then female, and picking one turns the other off.
		Assert.Equal(new string[] { "off", "on" }, GUI.screen.FindAll(d => d.kind == "toggle").ConvertAll(d => d.name).ToArray());
		Assert.True(Engine.clickButton("isMale"));
		Assert.Equal(new string[] { "on", "off" }, GUI.screen.FindAll(d => d.kind == "toggle").ConvertAll(d => d.name).ToArray());
	}

	[Fact]
	public void The_store_list_opens_scrolls_with_a_drag_and_closes_on_a_pick()
	{
		form();
		Assert.False(Run.shows("dropDown"));
		Assert.True(Engine.clickButton("viewlist"));
		Assert.True(Run.shows("dropDown"));
		List<GUI.Drawn> stores = Run.drawn("selectStore");
		// The first row starts at y 591. After the 100 pixel drag, store2Name is drawn at 609.
		// After a pick, the closed form shows it at 590.
		Assert.Equal(591, stores[0].rect.y);
		Engine.drag(300, 700, 300, 600);
		Assert.Equal(609, Run.drawn("store2Name")[0].rect.y);
		GUI.Drawn second = Run.drawn("selectStore").Find(d => d.rect.y > 600);
		Engine.click(second.rect.center.x, second.rect.center.y);
		Assert.False(Run.shows("dropDown"));
		Assert.Equal(590, Run.drawn("store2Name")[0].rect.y);
		Assert.True(Run.shows("store2Address"));
	}

	[Fact]
	public void Next_needs_a_name_an_email_with_at_and_dot_and_a_connection()
	{
		form();
		Assert.False(Run.shows("next"));
		fill(0, "Bo");
		// Without a dot the email is still rejected. Typing .example appends to the same field and
		// completes it.
		fill(1, "bo@mail");
		Assert.False(Run.shows("next"));
		fill(1, ".example");
		Assert.True(Run.shows("next"));
		// A fresh form with no connection keeps Next hidden, even with valid entries.
		form(false);
		fill(0, "Bo");
		fill(1, "bo@mail.example");
		Assert.False(Run.shows("next"));
	}

	[Fact]
	public void Next_posts_the_form_and_the_coupon_claims_the_prize_and_takes_its_height_off_the_total()
	{
		form();
		string posted = null;
		WWW.Server shop = WWW.server;
		// Wraps the server delegate to record the URL while still passing the call on, so the
		// claim completes.
		WWW.server = (string url, Dictionary<string, string> f, out string error) => { posted = url; return shop(url, f, out error); };
		fill(0, "Bo");
		fill(1, "bo@mail.example");
		Assert.True(Engine.clickButton("isFemale"));
		Assert.True(Engine.clickButton("viewlist"));
		// Row 1 is the second store, id 12. It becomes both location and cuplocation, with its
		// index 1 as locationInt.
		Engine.click(Run.drawn("selectStore")[1].rect.center.x, Run.drawn("selectStore")[1].rect.center.y);
		Assert.True(Engine.clickButton("next"));
		Assert.StartsWith("https://", posted);
		Assert.Equal("Certificate", Engine.sceneName);
		Assert.Equal("C000001", PlayerPrefs.GetString("coupondIDForcup"));
		Assert.Equal("True", PlayerPrefs.GetString("prizeClaimedcup"));
		Assert.Equal(0, PlayerPrefs.GetInt("currPrize"));
		Assert.Equal("700", BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore")));
		Assert.Equal(new object[] { "Bo", "F", "bo@mail.example", 1, 12, 12 }, new object[] { PlayerPrefs.GetString("name"), PlayerPrefs.GetString("gender"),
			PlayerPrefs.GetString("email"), PlayerPrefs.GetInt("locationInt"), PlayerPrefs.GetInt("location"), PlayerPrefs.GetInt("cuplocation") });
	}

	[Fact]
	public void An_error_answer_is_logged_and_the_form_stays_and_can_be_sent_again()
	{
		form();
		// With an empty prize the coupon key is the bare prefix, which must stay unset after the
		// error answer.
		PlayerPrefs.SetString("prize", "");
		fill(0, "Bo");
		fill(1, "bo@mail.example");
		Assert.True(Engine.clickButton("next"));
		Assert.Equal("PlayerInformation", Engine.sceneName);
		Assert.Contains("WWW Error: 400 Bad Request: prize is missing", Engine.log);
		Assert.False(PlayerPrefs.HasKey("coupondIDFor"));
		Assert.Equal("1000", BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore")));
		PlayerPrefs.SetString("prize", "cup");
		Assert.True(Engine.clickButton("next"));
		Assert.Equal("Certificate", Engine.sceneName);
	}

	[Fact]
	public void Without_a_store_list_the_form_shows_and_Next_stays_off()
	{
		// No loadStore or stores keys are set here, so there is no list to pick from.
		Scenes.start();
		Engine.loadScene("PlayerInformation");
		Engine.frame();
		fill(0, "Bo");
		fill(1, "bo@mail.example");
		Assert.True(Run.shows("close"));
		Assert.False(Run.shows("next") || Run.shows("viewlist"));
	}

	[Fact]
	public void Close_loads_the_achievement_scene()
	{
		form();
		Assert.True(Engine.clickButton("close"));
		Assert.Equal("Achievement", Engine.sceneName);
	}
}
