/*
 * Builds the five scenes in code, setting on each object the values an inspector would hold, and
 * registers them in the order that fixes their build indexes. start resets the engine, registers
 * the scenes, connects a Shop so WWW requests are answered from its prize file, then loads Logo.
 * Each builder runs inside Engine.loadScene, so what it creates forms that scene. The game builder
 * makes prefabs for platforms, pickups, enemies, rocket and background, describes two levels, and
 * wires them into GameControl, Playermovement and GameGUI.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part of the scene files: builds each scene's objects with their inspector values,
/// registers the scenes by name in build order and connects the shop stand-in.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One address serves both the Shop's prize list and Home's PrizeManager, so the manager's GET
	/// matches the list URL in Shop.answer and is served from the file.
	/// </summary>
	public const string prizeURL = "http://www.shop.example/prizes.txt";
	/// <summary>The lite build of the menu and the game.</summary>
	public static bool isLiteVersion;
	public static Shop shop;

	/// <summary>A fresh run: scenes registered, the shop connected, Logo loaded.</summary>
	public static void start()
	{
		// Invariant culture makes float.Parse in SpriteManager and all number formatting use a dot
		// whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.reset();
		// Registration order fixes the build indexes, Logo 0, Loading 1, Home 2, Game 3,
		// PlayerInformation 4, which Application.LoadLevel(int) and loadedLevel use.
		Engine.addScene("Logo", logo);
		Engine.addScene("Loading", loading);
		Engine.addScene("Home", home);
		Engine.addScene("Game", game);
		Engine.addScene("PlayerInformation", playerInformation);
		// The prize file is read from the program's base directory on each list request.
		shop = new Shop(prizeURL, Path.Combine(AppContext.BaseDirectory, "prizes.txt"));
		WWW.server = shop.answer;
		Engine.loadScene("Logo");
	}

	/// <summary>
	/// Numbered from 0: names("energy", 5) gives energy0 to energy4.
	/// </summary>
	static string[] names(string prefix, int count)
	{
		string[] n = new string[count];
		for (int i = 0; i < count; i++) n[i] = prefix + i;
		return n;
	}

	static AudioSource audioObject(string name)
	{
		return new GameObject(name).AddComponent<AudioSource>();
	}

	/// <summary>A screen's object: its sound source, its sprite manager, then its script.</summary>
	static T screen<T>(string name) where T : MonoBehaviour, new()
	{
		GameObject g = new GameObject(name);
		g.AddComponent<AudioSource>();
		g.AddComponent<SpriteManager>();
		// The script is added last, after the audio source that home reads back through h.audio
		// and the sprite manager.
		return g.AddComponent<T>();
	}

	static void logo()
	{
		Logo logo = new GameObject("Logo").AddComponent<Logo>();
		logo.nextScene = "Home";
		logo.m_ShowLoadingScene = true;
		// 640x960 is the default screen size that Engine.reset sets.
		logo.designedByBone = new Texture("designedByBone", 640, 960);
	}

	static void loading()
	{
		Loading l = screen<Loading>("Loading");
		// The sprite names below are looked up in the sheets listed here, which SpriteManager
		// reads from Resources.
		l.spritesheets = new string[] { "loading" };
		l.background = "loadingBackground";
		l.loadingWord = "loadingWord";
	}

	static void home()
	{
		HomePage h = screen<HomePage>("Home");
		h.audio.clip = new AudioClip("menuMusic");
		h.spritesheets = new string[] { "home" };
		h.background = "homeBackground";
		h.bigCloud1 = "bigCloud1";
		h.bigCloud2 = "bigCloud2";
		h.cloud1 = "cloud1";
		h.cloud2 = "cloud2";
		h.line1 = "line1";
		h.boneButton = "boneButton";
		h.line2 = "line2";
		h.achievementButton = "achievementButton";
		h.tutorialButton = "tutorialButton";
		h.soundOnButton = "soundOnButton";
		h.soundOffButton = "soundOffButton";
		h.island = "island";
		h.penguin = "penguin";
		h.penguinAnims = names("penguinAnim", 3);
		h.pAnim = "pAnim";
		h.springAnim = "springAnim";
		h.startButton = "startButton";
		h.isLiteVersion = isLiteVersion;
		h.soundFX = audioObject("SoundFX");
		h.buttonSoundFX = new AudioClip("button");
		// PrizeManager gets its own object in Home, with the same URL the Shop serves.
		new GameObject("PrizeManager").AddComponent<PrizeManager>().prizeURL = prizeURL;
	}

	static void playerInformation()
	{
		PlayerInformation p = screen<PlayerInformation>("PlayerInformation");
		p.spritesheets = new string[] { "playerinfo" };
		p.playerInformationSheet = "playerInformation";
		p.nextButton = "nextButton";
		p.storeButton = "storeButton";
		p.dropDown = "dropDown";
		p.closeButton = "closeButton";
		p.soundFX = audioObject("SoundFX");
		p.buttonSoundFX = new AudioClip("button");
	}

	/// <summary>A prefab with a box collider on layer 8 and a JumpBox.</summary>
	static Transform box(string name, string tag, Vector3 size, bool trigger, JumpBoxType type)
	{
		// Engine.prefab keeps the object out of the scene, so it is only a template until cloned.
		GameObject g = Engine.prefab(name);
		g.tag = tag;
		// Layer 8 is shared with the floor built in game.
		g.layer = 8;
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.size = size;
		// Coin and fish are triggers, which the player passes through; platforms, springs and
		// enemies are solid.
		c.isTrigger = trigger;
		JumpBox j = g.AddComponent<JumpBox>();
		j.jumpBoxType = type;
		// Shared defaults for every box; the spring raises velocity, drag and force after this
		// returns.
		j.velocity = 45;
		j.drag = 5;
		j.force = 450;
		j.fallVelocity = -10;
		j.fallForce = -150;
		return g.transform;
	}

	/// <summary>
	/// Numbered from 1, unlike names: textures("sky", 5) gives sky1 to sky5, each 512x512.
	/// </summary>
	static Texture[] textures(string prefix, int count)
	{
		Texture[] t = new Texture[count];
		for (int i = 0; i < count; i++) t[i] = new Texture(prefix + (i + 1), 512, 512);
		return t;
	}

	static void game()
	{
		Transform platform = box("platform", "Untagged", new Vector3(1, 0.5f, 2), false, JumpBoxType.platform);
		Transform breakable = box("breakablePlatform", "Untagged", new Vector3(1, 0.5f, 2), false, JumpBoxType.platform);
		breakable.GetComponent<JumpBox>().isBreakable = true;
		breakable.gameObject.AddComponent<Animation>().AddClip("break", 0.3f);
		Transform horizontal = box("movingPlatformHorizontal", "moving", new Vector3(1, 0.5f, 2), false, JumpBoxType.platform);
		horizontal.GetComponent<JumpBox>().isMovingHorizontal = true;
		// The range -5 to 5 spans the platform columns -4 to 4 set on GameControl below.
		horizontal.GetComponent<JumpBox>().minPosX = -5;
		horizontal.GetComponent<JumpBox>().maxPosX = 5;
		Transform vertical = box("movingPlatformVertical", "moving", new Vector3(1, 0.5f, 2), false, JumpBoxType.platform);
		vertical.GetComponent<JumpBox>().isMovingVertical = true;
		Transform spring = box("spring", "spring", new Vector3(1, 0.5f, 1), false, JumpBoxType.spring);
		spring.GetComponent<JumpBox>().velocity = 70;
		spring.GetComponent<JumpBox>().drag = 4;
		spring.GetComponent<JumpBox>().force = 700;
		spring.gameObject.AddComponent<Spring>();
		// Spring.playSpringAnim plays this clip by name, so the two names must match.
		spring.gameObject.AddComponent<Animation>().AddClip("spring", 0.3f);
		Transform coin = box("coin", "coin", Vector3.one, true, JumpBoxType.coin);
		Transform fish = box("fish", "fish", Vector3.one, true, JumpBoxType.fish);
		// Enemies stand tall, so that the player who meets one from below is still under it after
		// Playermovement lifts it by one unit.
		Transform seagull = box("seagull", "seagull", new Vector3(1, 3.5f, 1.5f), false, JumpBoxType.enemy);
		Transform seal = box("seal", "seal", new Vector3(1, 3.5f, 1.5f), false, JumpBoxType.enemy);
		Transform snail = box("snail", "snail", new Vector3(1, 3.5f, 1.5f), false, JumpBoxType.enemy);
		Transform et = box("ET", "ET", new Vector3(1, 3.5f, 1.5f), false, JumpBoxType.enemy);
		GameObject rocket = Engine.prefab("rocket");
		rocket.AddComponent<Renderer>();
		GameObject background = Engine.prefab("background");
		// Height 20 matches the backgroundHeight given to GameControl below.
		background.transform.localScale = new Vector3(1, 20, 14);
		background.AddComponent<Renderer>();
		background.AddComponent<Background>();

		// Sky is levels[0]: its backgrounds move, it has a transition texture, and getBackground
		// gives sky1 to sky5 before returning null.
		Level sky = new Level();
		sky.minHeight = 3;
		sky.maxHeight = 5;
		sky.minPlatformsPerYPos = 1;
		sky.maxPlatformsPerYPos = 3;
		sky.platformPrefabs = new Transform[] { platform, breakable };
		sky.enemyPrefabs = new Transform[] { seagull, snail };
		sky.hasSpring = true;
		sky.hasEnemies = true;
		sky.willBackgroundMove = true;
		sky.levelHeight = 100;
		sky.backgroundMusic = new AudioClip("skyMusic");
		sky.transitionBackground = new Texture("skyToSpace", 512, 512);
		sky.backgrounds = textures("sky", 5);
		// Space adds moving platforms and up to four platforms per row, leaves willBackgroundMove
		// false and has no transition texture.
		Level space = new Level();
		space.minHeight = 3;
		space.maxHeight = 6;
		space.minPlatformsPerYPos = 1;
		space.maxPlatformsPerYPos = 4;
		space.platformPrefabs = new Transform[] { platform, breakable };
		space.enemyPrefabs = new Transform[] { seal, et, seagull };
		space.hasMovingPlatforms = true;
		space.hasSpring = true;
		space.hasEnemies = true;
		space.levelHeight = 150;
		space.backgroundMusic = new AudioClip("spaceMusic");
		space.backgrounds = textures("space", 3);

		GameObject floor = new GameObject("Floor");
		floor.layer = 8;
		// The floor's box spans y -0.5 to 0.5, so its top is y 0; the player's box, height 1
		// centered at y 1, starts 0.5 above it.
		floor.transform.position = new Vector3(0, -0.5f, 0);
		floor.AddComponent<BoxCollider>().size = new Vector3(2, 1, 14);

		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.transform.position = new Vector3(0, 1, 0);
		player.AddComponent<Rigidbody>();
		// Deep enough to meet the pickups and enemies, which stand 1.5 units nearer the camera.
		player.AddComponent<BoxCollider>().size = new Vector3(4, 1, 1);
		Animation anim = player.AddComponent<Animation>();
		foreach (string clip in new string[] { "jumpUpLeft", "jumpUpRight", "jumpDownLeft", "jumpDownRight" }) anim.AddClip(clip, 0.3f);
		Playermovement move = player.AddComponent<Playermovement>();
		move.player = player.transform;
		move.coinSoundFX = new AudioClip("coin");
		move.fishSoundFX = new AudioClip("fish");
		move.failSoundFX = new AudioClip("fail");
		move.jumpSoundFX = new AudioClip("jump");
		move.springSoundFX = new AudioClip("spring");
		move.enemySoundFX = new AudioClip("enemy");

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		// At height 2.5 with orthographicSize 10 the camera sees y -7.5 to 12.5; the floor top at
		// y 0 projects to screen y (0.5 + 2.5/20) * 960 = 600.
		cam.transform.position = new Vector3(-20, 2.5f, 0);
		cam.transform.rotation = Quaternion.Euler(0, 90, 0);
		cam.AddComponent<Camera>().orthographicSize = 10;
		cam.AddComponent<AudioSource>();
		GameControl control = cam.AddComponent<GameControl>();
		control.player = player.transform;
		control.backgroundPrefab = background.transform;
		control.backgroundHeight = 20;
		control.floor = floor.transform;
		control.movingPlatformHorizontalPrefab = horizontal;
		control.movingPlatformVerticalPrefab = vertical;
		control.coinPrefab = coin;
		control.fishPrefab = fish;
		control.springPrefab = spring;
		control.rocketPrefab = rocket.transform;
		control.coinConvertToRocketCount = 10;
		control.rocketVelocity = 60;
		control.rocketDrag = 2;
		control.rocketForce = 600;
		control.levels = new Level[] { sky, space };
		control.maxEnergy = 60;
		control.platformsXPos = new float[] { -4, -2, 0, 2, 4 };
		control.platformXDiff = 0.5f;
		control.platformYDiff = 1;
		// Two music sources on separate objects, apart from the camera's own AudioSource.
		control.bgMusic1 = audioObject("BgMusic1");
		control.bgMusic2 = audioObject("BgMusic2");
		control.soundFX = audioObject("SoundFX");
		control.enemySoundFX = audioObject("EnemySoundFX");
		// SpriteManager goes on before GameGUI, as screen does for the other scenes.
		cam.AddComponent<SpriteManager>();
		GameGUI gui = cam.AddComponent<GameGUI>();
		gui.spritesheets = new string[] { "game" };
		gui.startButton = "startButton";
		gui.inGameTutorial = "inGameTutorial";
		// names gives iPhone0 to iPhone2; the ten-name lists below run from 0 to 9.
		gui.iPhoneTexture = names("iPhone", 3);
		gui.blackBar = "blackBar";
		gui.achievementBar = "achievementBar";
		gui.achievementArrow = "achievementArrow";
		gui.achieveNumbers = names("achieve", 10);
		gui.achieveNumbers2 = names("achieveBig", 10);
		gui.highscore = "highscore";
		gui.coin = "coin";
		gui.xCoins = "xCoins";
		gui.coinNumbers = names("coinNumber", 10);
		gui.fish = "fish";
		gui.energy = names("energy", 5);
		// The gray screen is a 4x4 texture, not a sprite from the game sheet.
		gui.grayScreen = new Texture("grayScreen", 4, 4);
		gui.pauseButton = "pauseButton";
		gui.pauseBG = "pauseBG";
		gui.pauseAchievementButton = "pauseAchievementButton";
		gui.homeButton = "homeButton";
		gui.playButton = "playButton";
		gui.fbButton = "fbButton";
		gui.mountain = "mountain";
		gui.mountain2 = "mountain2";
		gui.cloud1 = "gameOverCloud1";
		gui.cloud2 = "gameOverCloud2";
		gui.penguinAnim = "penguinBig";
		gui.penguinEyeAnim = "penguinEye";
		gui.penguinSmall1Anim = "penguinSmall1";
		gui.penguinSmall2Anim = "penguinSmall2";
		gui.circleAnim = "circle";
		gui.lizardAnim = names("lizard", 8);
		gui.failAchievementButton = "failAchievementButton";
		gui.failHomeButton = "failHomeButton";
		gui.retryButton = "retryButton";
		gui.gameoverBar = "gameoverBar";
		gui.gameoverArrow = "gameoverArrow";
		gui.scoreNumbers = names("scoreNumber", 10);
		gui.scoreNumbers2 = names("scoreSmall", 10);
		gui.scoreSoundFX = new AudioClip("score");
		gui.buttonSoundFX = new AudioClip("button");
		// Copied when the scene is built, as in Home.
		gui.isLiteVersion = isLiteVersion;
	}
}
