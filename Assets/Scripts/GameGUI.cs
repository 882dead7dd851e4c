/*
 * Draws the whole on-screen interface with Unity's immediate-mode GUI on a fixed 640x960 virtual
 * canvas that is stretched to the real screen, and keeps the best and running total scores,
 * encrypted, in PlayerPrefs. Awake parses the spritesheets, loads the scores and the optional
 * prize list, and places empty GameObjects whose transforms iTween animates and OnGUI reads as
 * draw positions. Each OnGUI call dispatches on GameControl.gameState to the start, in-game,
 * pause, achievement or game-over drawing method; the buttons in those screens write gameState and
 * Time.timeScale directly. Game over runs in stages: willLoadGameOver starts a chain of iTween
 * callbacks (mountain, penguin, then loadGameOverAnim). Once CheckHighscore has armed the
 * counters, Update advances them through gameOverAnim. While playing, Update also freezes the game
 * into the achievement screen when the running total reaches the next prize height.
 */
using System;
using System.Text;
using System.Collections;
using UnityEngine;

public class GameGUI : MonoBehaviour
{
    /// <summary>
    /// Static handle to this component, assigned in Awake.
    /// </summary>
    public static GameGUI SP;
    /// <summary>
    /// Public and static, and nothing in this class increases it, so the running value comes from
    /// outside; Awake resets it to 0 and CheckHighscore rounds it.
    /// </summary>
    public static float score;
    /// <summary>
    /// Loaded once in Awake from the encrypted "BestScore" key; CheckHighscore writes the key but
    /// does not change this field.
    /// </summary>
    private float bestScore;
    /// <summary>
    /// Sum of earlier runs as loaded in Awake; CheckHighscore adds this run to it, and the
    /// game-over counter and prize bar then read the combined value.
    /// </summary>
    private float totalScore;
    /// <summary>
    /// Guards CheckHighscore so its body runs once per instance; without it a second call would add
    /// the score to the saved total again.
    /// </summary>
    private bool checkedScore;
	
	public GUISkin guiSkin;
    /// <summary>
    /// Scale from canvas units to screen pixels, built by RotateDevice and applied at the start of
    /// every OnGUI call.
    /// </summary>
    private Matrix4x4 tMatrix;
    /// <summary>
    /// Saved GUI.matrix around each scaled or rotated element, so that one button's pivot transform
    /// does not carry over to the next thing drawn.
    /// </summary>
    private Matrix4x4 oldMatrix;
    /// <summary>
    /// Second save slot, used for the small penguins while oldMatrix still holds the matrix from
    /// before the big penguin's rotation.
    /// </summary>
    private Matrix4x4 rotateMatrix;
    /// <summary>
    /// Virtual canvas size; every position in this class is in these units, with y growing
    /// downward.
    /// </summary>
    public float screenWidth = 640.0f;
    public float screenHeight = 960.0f;
    /// <summary>
    /// Button scales are drawn around each button's centre; a press sets them to 1.15 to enlarge
    /// the button, and only pauseButtonScale is put back to 1, when play resumes.
    /// </summary>
    private float startButtonScale = 1.0f;
    private float pauseButtonScale = 1.0f;
    private float achievementButtonScale = 1.0f;
    private float pauseAchievementButtonScale = 1.0f;
    private float homeButtonScale = 1.0f;
    private float playButtonScale = 1.0f;
    private float fbButtonScale = 1.0f;
    /// <summary>
    /// Read once in Awake; it gates all prize features and raises the pause button.
    /// </summary>
    private bool isConnectedToInternet;
    public string[] spritesheets;
    /// <summary>
    /// Taken from the same GameObject in Awake, so a SpriteManager must be attached alongside this
    /// component.
    /// </summary>
    [HideInInspector] public SpriteManager m_spriteManagerScript;

    // start ui
    public string startButton;
    /// <summary>
    /// Sprite names drawn over the start screen; iPhoneTexture is cycled by startUI through indices
    /// 0 to 2, so it needs at least three entries.
    /// </summary>
    public string inGameTutorial;
    public string[] iPhoneTexture;
    /// <summary>
    /// Index of the current tutorial frame.
    /// </summary>
    private int curriPhone;
    /// <summary>
    /// Counts OnGUI calls, not frames; OnGUI can run several times per frame, one call per GUI
    /// event.
    /// </summary>
    private int changeiPhoneCount;

    // ingame ui
    public string blackBar;
    public string achievementBar;
    public string achievementArrow;
    /// <summary>
    /// Digit sprites indexed by value 0 to 9, so each digit array needs ten entries; achieveNumbers
    /// is used for the in-game score and achieveNumbers2 for the prize height on the achievement
    /// screen.
    /// </summary>
    public string[] achieveNumbers;
    public string[] achieveNumbers2;
    /// <summary>
    /// Stays null unless Awake calls loadPrizes; entries are read at currPrize + 1, the next prize
    /// not yet reached.
    /// </summary>
    private Prize[] prizes;
    public string highscore;
    public string coin;
    public string xCoins;
    /// <summary>
    /// Ten digit sprites for the coin counter.
    /// </summary>
    public string[] coinNumbers;
    public string fish;
    /// <summary>
    /// Energy gauge sprites indexed 0 to 4 by currEnergy, so five entries are needed.
    /// </summary>
    public string[] energy;
    /// <summary>
    /// Gauge level recomputed on every in-game OnGUI call from GameControl.playerEnergy.
    /// </summary>
    private int currEnergy;
    // pause ui
    public Texture grayScreen;
    public string pauseButton;
    public string pauseBG;
    public string pauseAchievementButton;
    public string homeButton;
    public string playButton;
    public string fbButton;
    /// <summary>
    /// Never read in this class.
    /// </summary>
    private bool clickedFBButton;
    // game over ui
    public string mountain;
    public string mountain2;
    /// <summary>
    /// Each ...Tween object is an empty GameObject serving only as an animated point: iTween moves
    /// or rotates its transform and the GUI code draws the matching sprite at that position.
    /// </summary>
    private GameObject mountainTween;
    public string cloud1;
    private GameObject cloud1Tween;
    public string cloud2;
    private GameObject cloud2Tween;
    public string penguinAnim;
    [HideInInspector] public GameObject penguinAnimTween;
    public string penguinEyeAnim;
    [HideInInspector] public GameObject penguinEyeAnimTween;
    /// <summary>
    /// Chooses draw order in gameOverUI: the penguin drawn last appears on top.
    /// </summary>
    private bool penguinSmall1InFront = true;
    public string penguinSmall1Anim;
    [HideInInspector] public GameObject penguinSmall1AnimTween;
    public string penguinSmall2Anim;
    [HideInInspector] public GameObject penguinSmall2AnimTween;
    public string circleAnim;
    /// <summary>
    /// Four pairs of lizard frames; moveLizard copies one pair into currLizardAnims and
    /// gameOverAnim flips currLizardAnim between 0 and 1 to animate it.
    /// </summary>
    public string[] lizardAnim = new string[8];
    private string[] currLizardAnims = new string[2];
    private int currLizardAnim;
    /// <summary>
    /// Time.time of the last lizard frame flip.
    /// </summary>
    private float changeLizardTime;
	private GameObject lizardTween;
    private Transform[] lizardPoints = new Transform[8];
    /// <summary>
    /// Waypoints used by moveLizard.
    /// </summary>
    private ArrayList lizardPointsArr;
    public string failAchievementButton;
	private float failAchievementButtonScale = 1.0f;
    public string failHomeButton;
	private float failHomeButtonScale = 1.0f;
    public string retryButton;
	private float retryButtonScale = 1.0f;
    public string gameoverBar;
    public string gameoverArrow;
    public string[] scoreNumbers;
    public string[] scoreNumbers2;
    /// <summary>
    /// Displayed counter values; they rise toward score and totalScore while the game-over screen
    /// counts up.
    /// </summary>
    private float scoreAnim;
    private float totalScoreAnim;
    /// <summary>
    /// animateScore runs first; when it finishes it hands over to animateTotalScore.
    /// </summary>
    private bool animateScore;
    private bool animateTotalScore;
    /// <summary>
    /// Public and set true outside this class; OnGUI consumes it on the first game-over call to
    /// start the intro.
    /// </summary>
    public bool willLoadGameOver;
    /// <summary>
    /// True from the start of the mountain tween until loadGameOverAnim runs; during that time only
    /// loadGameOverUI is drawn.
    /// </summary>
    private bool loadingGameOver;

    // sound 
    public AudioClip scoreSoundFX;
    public AudioClip buttonSoundFX;
    /// <summary>
    /// Shared with GameControl.SP; every button click and the score counter swap its clip.
    /// </summary>
    private AudioSource soundFX;
    /// <summary>
    /// Holds the retry button's async level load.
    /// </summary>
    private AsyncOperation ao;

    //prize version
    public bool isLiteVersion;

    private void Awake()
    {		
		// tMatrix must exist before the first OnGUI call, which sets it as GUI.matrix.
		RotateDevice();
        // SleepTimeout.NeverSleep keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        m_spriteManagerScript = transform.GetComponent<SpriteManager>();
        // Sprites must be parsed before the getSpriteForName calls further down in Awake.
        for (int i = 0; i < spritesheets.Length; i++)
        {
            m_spriteManagerScript.parseSpritesFromFile(spritesheets[i]);
        }
		
        SP = this;
        GameControl.gameState = GameState.start;
        // Gameplay stays frozen on the start screen until the start button sets timeScale back to
        // 1.
        Time.timeScale = 0.0f;
        score = 0;
        // Scores are stored encrypted; a missing key yields an empty string and the score starts
        // at 0, while decrypted text that isn't a number makes float.Parse throw.
        string bScore = BlurstEncryption.Decrypt(PlayerPrefs.GetString("BestScore", String.Empty));
        if (bScore != String.Empty) bestScore = float.Parse(bScore);
        else bestScore = 0.0f;
        string tScore = BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore", String.Empty));
        if (tScore != String.Empty) totalScore = float.Parse(tScore);
        else totalScore = 0.0f;

        // if this is the first time the user plays the game: give them a unique id
        string uid = PlayerPrefs.GetString("UID", String.Empty);
        // The id is created only on the first run and then kept.
        if (uid == String.Empty) PlayerPrefs.SetString("UID", UniqueID.GetUniqueID());

        // Reachability is sampled once here, so a connection gained or lost later is not seen by
        // this instance.
        if (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable) isConnectedToInternet = true;
        // Prizes are loaded only when online and the stored flag is exactly "True"; every other
        // prize check repeats both conditions.
        if (isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True") loadPrizes();

        // GameControl.SP must already be assigned when this Awake runs.
        soundFX = GameControl.SP.soundFX;

        // scripts
        // game over UI
        cloud1Tween = new GameObject();
        Sprite cloud1Sprite = m_spriteManagerScript.getSpriteForName(cloud1);
        // Cloud 1 starts one sprite width off the left edge and cloud 2 at x = screenWidth, just
        // off the right edge; movePenguinIn later slides both halfway in.
        cloud1Tween.transform.position = new Vector3(-cloud1Sprite.UV.width, screenHeight / 2.0f - 100, 0);
        cloud2Tween = new GameObject();
        cloud2Tween.transform.position = new Vector3(screenWidth, screenHeight / 2.0f + 125, 0);

        mountainTween = new GameObject();
        Sprite mountainSprite;
        // Same rule as in loadGameOverUI and gameOverUI: the mountain sprite is used while a next
        // prize remains or in the lite version, and mountain2 otherwise or when offline; currPrize
        // defaults to -1, meaning the first prize is next.
        if (isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True")
        {
            if (PlayerPrefs.GetInt("currPrize", -1) < prizes.Length - 1 || isLiteVersion) mountainSprite = m_spriteManagerScript.getSpriteForName(mountain);
            else mountainSprite = m_spriteManagerScript.getSpriteForName(mountain2);
        }
        else mountainSprite = m_spriteManagerScript.getSpriteForName(mountain2);
        // Centred horizontally and parked at y = screenHeight, just below the canvas; for a
        // 500-wide sprite x = 320 - 250 = 70; moveMountainUp raises it to y 0.
        mountainTween.transform.position = new Vector3(screenWidth / 2.0f - mountainSprite.UV.width / 2.0f, screenHeight, 0);

        penguinAnimTween = new GameObject();
        Sprite penguinAnimSprite = m_spriteManagerScript.getSpriteForName(penguinAnim);
        // The penguin also waits below the canvas until movePenguinIn raises it.
        penguinAnimTween.transform.position = new Vector3(screenWidth / 2.0f - penguinAnimSprite.UV.width / 2, screenHeight, 0);
        penguinEyeAnimTween = new GameObject();
        Sprite penguinEyeAnimSprite = m_spriteManagerScript.getSpriteForName(penguinEyeAnim);
        // The eye sits 10 units left of centre; the eye's y is always drawn 45 below the penguin
        // body's y, so only this x is used later.
        penguinEyeAnimTween.transform.position = new Vector3(screenWidth / 2.0f - penguinEyeAnimSprite.UV.width / 2 - 10, penguinAnimTween.transform.position.y + 45, 0);

        penguinSmall1AnimTween = new GameObject();
        Sprite penguinSmall1AnimSprite = m_spriteManagerScript.getSpriteForName(penguinSmall1Anim);
        // Small penguin 1 starts left of centre and small penguin 2 right of it; the walk methods
        // later reset their y values.
        penguinSmall1AnimTween.transform.position = new Vector3(screenWidth / 2.0f - penguinSmall1AnimSprite.UV.width - 60, screenHeight - 320, 0);
        penguinSmall2AnimTween = new GameObject();
        Sprite penguinSmall2AnimSprite = m_spriteManagerScript.getSpriteForName(penguinSmall2Anim);
        penguinSmall2AnimTween.transform.position = new Vector3(screenWidth / 2.0f + penguinSmall2AnimSprite.UV.width / 2 - 10, screenHeight - 345, 0);

        lizardPointsArr = new ArrayList();
        lizardTween = new GameObject();
        // The lizard starts at x 170, y 0.
        lizardTween.transform.position = new Vector3(170, 0, 0);
        // Initial frame pair, the same pair moveLizard picks for waypoints 0 and 7.
        currLizardAnims[0] = lizardAnim[0];
        currLizardAnims[1] = lizardAnim[1];
    }
	
	/// <summary>
	/// Builds a pure scale from the 640x960 canvas to the physical screen; it contains no rotation.
	/// A 768x1024 screen gives scale 1.2 on x and about 1.067 on y, so the canvas is stretched
	/// unevenly when the screen's aspect differs.
	/// </summary>
	private void RotateDevice()
	{
		tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1.0f * Screen.width) / screenWidth, (1.0f * Screen.height) / screenHeight, 1.0f));
	}

    /// <summary>
    /// Rebuilds the prize list from PlayerPrefs: "prizes" holds comma-separated names, and each
    /// prize's fields come from keys built by appending the prize name to a fixed prefix.
    /// </summary>
    private void loadPrizes()
    {
        string prizeNames = PlayerPrefs.GetString("prizes", String.Empty);
        // With no stored list, prizes stays null.
        if (prizeNames != string.Empty)
        {
            string[] prizeNamesArr = prizeNames.Split(',');
            // The last piece of the split is skipped, so "a,b," gives two prizes and a list with
            // no comma gives none.
            prizes = new Prize[prizeNamesArr.Length - 1];
            for (int i = 0; i < prizes.Length; i++)
            {
                Prize prize = new Prize();
                prize.prizeName = prizeNamesArr[i];
                // A missing height reads as -1.
                prize.height = PlayerPrefs.GetFloat("prizeHeight" + prize.prizeName, -1);
                // A claimed value other than "True" or "False" leaves the default false.
                if (PlayerPrefs.GetString("prizeClaimed" + prize.prizeName, String.Empty) == "False") prize.claimed = false;
                else if (PlayerPrefs.GetString("prizeClaimed" + prize.prizeName, String.Empty) == "True") prize.claimed = true;
                prize.trophySmall = PlayerPrefs.GetString("prizeTrophySmall" + prize.prizeName, String.Empty);
                prize.inGameAchievement = PlayerPrefs.GetString("prizeInGameAchievement" + prize.prizeName, String.Empty);
                // Empty or "False" means false, "True" means true, and any other text keeps the
                // default.
                if (PlayerPrefs.GetString("prizeShowAchievement" + prize.prizeName, String.Empty) == String.Empty || PlayerPrefs.GetString("prizeShowAchievement" + prize.prizeName, String.Empty) == "False") prize.showAchievement = false;
                else if (PlayerPrefs.GetString("prizeShowAchievement" + prize.prizeName, String.Empty) == "True") prize.showAchievement = true;
                prizes[i] = prize;
            }
        }
    }

    /// <summary>
    /// Called once per GUI event, so a frame can run it more than once; state is read fresh on each
    /// call, and only the branch for the current state draws.
    /// </summary>
    void OnGUI()
    {
		GUI.skin = guiSkin;
		// From here on every Rect and position is in canvas units.
		GUI.matrix = tMatrix;
        GUI.depth = 0;

        // in game ui
        if (GameControl.gameState == GameState.playing || GameControl.gameState == GameState.slowdown)
        {
            inGameUI();
        }
        // pause ui
        if (GameControl.gameState == GameState.pause)
        {
            pauseUI();
        }
        // start ui
        if (GameControl.gameState == GameState.start)
        {
            startUI();
        }
        // achievement ui
        if (GameControl.gameState == GameState.achievement)
        {
            achievementUI();
        }
        // game over ui
        if (GameControl.gameState == GameState.gameover && !GameControl.gameOverFollowPlayer)
        {
            // The first call starts the mountain tween and switches to the loading stage; the
            // iTween callback chain ends in loadGameOverAnim, which clears loadingGameOver so that
            // later calls draw the full gameOverUI.
            if (willLoadGameOver)
            {
                moveMountainUp();
                willLoadGameOver = false;
                loadingGameOver = true;
            }
            else if (loadingGameOver)
            {
                loadGameOverUI();
            }
            else
            {
                gameOverUI();
            }
        }
    }

    /// <summary>
    /// Popup shown when Update finds that the running total has reached the next prize height. It
    /// draws the prize artwork, the required height as centred digits, and buttons for the
    /// achievement scene or to resume play.
    /// </summary>
    private void achievementUI()
    {
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), grayScreen, ScaleMode.StretchToFill);
        
        // currPrize -1 means no prize claimed yet, so currPrize + 1 selects prizes[0].
        int currPrize = PlayerPrefs.GetInt("currPrize", -1);
        if (currPrize < prizes.Length - 1)
        {
            Sprite prizeAchievement = m_spriteManagerScript.getSpriteForName(prizes[currPrize + 1].inGameAchievement);
            m_spriteManagerScript.drawSpriteAtPos(prizeAchievement, new Vector2(0, 0));
        }

        // Counts decimal digits by repeated division: 2500 goes 2500, 250, 25, 2, giving 4; a
        // height of 0 gives 0.
        int numberOfDigits = 0;
        for (int i = Mathf.RoundToInt(prizes[currPrize + 1].height); i > 0; i /= 10)
        {
            numberOfDigits++;
        }
        float scoreY = screenHeight / 2.0f + 25;
        // Centres the digits at 50 units each: 4 digits give 320 - 50 * 4 / 2 = 220.
        float scoreX = screenWidth / 2.0f - 50 * numberOfDigits / 2;
        // Each place value is found by dividing by its power of ten and keeping the last digit; N1
        // is units, N7 is millions.
        int scoreN7 = (int)(prizes[currPrize + 1].height / 1000000) % 10;
        int scoreN6 = (int)(prizes[currPrize + 1].height / 100000) % 10;
        int scoreN5 = (int)(prizes[currPrize + 1].height / 10000) % 10;
        int scoreN4 = (int)(prizes[currPrize + 1].height / 1000) % 10;
        int scoreN3 = (int)(prizes[currPrize + 1].height / 100) % 10;
        int scoreN2 = (int)(prizes[currPrize + 1].height / 10) % 10;
        int scoreN1 = (int)(prizes[currPrize + 1].height) % 10;
        // scoreDiff[i] is the x offset of the digit at place i, so the highest place is leftmost:
        // with 4 digits the offsets are 150, 100, 50, 0 for units, tens, hundreds, thousands, and
        // places past the count get 0.
        float[] scoreDiff = new float[7];
        for (int i = 0; i < scoreDiff.Length; i++)
        {
            if (i >= numberOfDigits - 1) scoreDiff[i] = 0;
            else scoreDiff[i] = (numberOfDigits - 1 - i) * 50;
        }
        // A place is drawn when the height exceeds its threshold or its digit is non-zero, which
        // keeps inner zeros: 2500 draws 2 at 220, 5 at 270, 0 at 320, 0 at 370.
        if (prizes[currPrize + 1].height > 1000000 || scoreN7 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN7], new Vector2(scoreX + scoreDiff[6], scoreY));
        if (prizes[currPrize + 1].height > 100000 || scoreN6 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN6], new Vector2(scoreX + scoreDiff[5], scoreY));
        if (prizes[currPrize + 1].height > 10000 || scoreN5 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN5], new Vector2(scoreX + scoreDiff[4], scoreY));
        if (prizes[currPrize + 1].height > 1000 || scoreN4 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN4], new Vector2(scoreX + scoreDiff[3], scoreY));
        if (prizes[currPrize + 1].height > 100 || scoreN3 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN3], new Vector2(scoreX + scoreDiff[2], scoreY));
        if (prizes[currPrize + 1].height > 10 || scoreN2 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN2], new Vector2(scoreX + scoreDiff[1], scoreY));
        m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers2[scoreN1], new Vector2(scoreX + scoreDiff[0], scoreY));

        Vector2 achievementPos, playPos;
        Sprite achievementSprite, playSprite;
        achievementSprite = m_spriteManagerScript.getSpriteForName(pauseAchievementButton);
        playSprite = m_spriteManagerScript.getSpriteForName(playButton);
        achievementPos = new Vector2(screenWidth / 2.0f - (achievementSprite.UV.width), screenHeight / 2.0f + 235);
        playPos = new Vector2(screenWidth / 2.0f, screenHeight / 2.0f + 235);
		
		// Pattern used for every button: save GUI.matrix, scale around the button's centre, draw
		// the sprite, hit-test with GUI.Button over the same rect, then restore so the next
		// element is unscaled.
		oldMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(achievementButtonScale, achievementButtonScale), new Vector2(achievementPos.x + achievementSprite.UV.width / 2, achievementPos.y + achievementSprite.UV.height / 2));
		m_spriteManagerScript.drawSpriteAtPos(achievementSprite, new Vector2(achievementPos.x, achievementPos.y));
        // The GUIContent has empty text; its second argument is the tooltip string.
        if (GUI.Button(new Rect(achievementPos.x, achievementPos.y, achievementSprite.UV.width, achievementSprite.UV.height), new GUIContent("", "achievement")))
        {
            achievementButtonScale = 1.15f;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();
            
            // Time.timeScale is global and survives a scene load, so it is set back to 1 before
            // leaving, and CheckHighscore saves this run first.
            Time.timeScale = 1.0f;
            CheckHighscore();
            Application.LoadLevel("Achievement");
        }	
		GUI.matrix = oldMatrix;

        oldMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(playButtonScale, playButtonScale), new Vector2(playPos.x + playSprite.UV.width / 2, playPos.y + playSprite.UV.height / 2));
        m_spriteManagerScript.drawSpriteAtPos(playSprite, new Vector2(playPos.x, playPos.y));
        if (GUI.Button(new Rect(playPos.x, playPos.y, playSprite.UV.width, playSprite.UV.height), new GUIContent("", "play")))
        {
            playButtonScale = 1.15f;
            pauseButtonScale = 1f;
            // Resumes the run; the key Update wrote before showing this popup keeps it from
            // reopening for the same currPrize value.
            GameControl.gameState = GameState.playing;
            Time.timeScale = 1;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();
        }
        GUI.matrix = oldMatrix;
    }

    private void inGameUI()
    {
        // black bar ui
        m_spriteManagerScript.drawSpriteWithNameAtPos(blackBar, new Vector2(0, 0));
        // prize achievement bar
        if (!isLiteVersion && isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True")
        {
            int currPrize = PlayerPrefs.GetInt("currPrize", -1);
            if (currPrize < prizes.Length - 1)
            {
                Sprite trophy = m_spriteManagerScript.getSpriteForName(prizes[currPrize + 1].trophySmall);
                m_spriteManagerScript.drawSpriteAtPos(trophy, new Vector2(20, 5));
                Sprite achieveBar = m_spriteManagerScript.getSpriteForName(achievementBar);
                m_spriteManagerScript.drawSpriteAtPos(achieveBar, new Vector2(30, trophy.UV.height));

                // The arrow climbs as the player nears the prize: total 400 plus score 100 toward
                // a height of 1000 gives 0.5, posX 112.5 and an arrow y of 255 - 112.5 = 142.5;
                // past the height, posX clamps to 225 (y 30).
                float percent = (totalScore + score) / prizes[currPrize + 1].height;
                float posX;
                if (totalScore + score > prizes[currPrize + 1].height) posX = 225;
                else posX = 225 * percent;

                Sprite achieveArrow = m_spriteManagerScript.getSpriteForName(achievementArrow);
                m_spriteManagerScript.drawSpriteAtPos(achieveArrow, new Vector2(0, 255 - posX));
            }
        }
        // current score
        int scoreN7 = -1;
        int scoreN6 = -1;
        int scoreN5 = -1;
        int scoreN4 = -1;
        int scoreN3 = -1;
        int scoreN2 = -1;
        int scoreN1 = -1;
        // The branches pick the number of digits: 1234 gives 1, 2, 3, 4 at x 80, 120, 160 and 200;
        // a score below 1 draws a single 0.
        if (score >= 1000000)
        {
            scoreN7 = (int)(score / 1000000) % 10;
            scoreN6 = (int)(score / 100000) % 10;
            scoreN5 = (int)(score / 10000) % 10;
            scoreN4 = (int)(score / 1000) % 10;
            scoreN3 = (int)(score / 100) % 10;
            scoreN2 = (int)(score / 10) % 10;
            scoreN1 = (int)(score) % 10;
        }
        else if (score >= 100000)
        {
            scoreN7 = (int)(score / 100000) % 10;
            scoreN6 = (int)(score / 10000) % 10;
            scoreN5 = (int)(score / 1000) % 10;
            scoreN4 = (int)(score / 100) % 10;
            scoreN3 = (int)(score / 10) % 10;
            scoreN2 = (int)(score) % 10;
        }
        else if (score >= 10000)
        {
            scoreN7 = (int)(score / 10000) % 10;
            scoreN6 = (int)(score / 1000) % 10;
            scoreN5 = (int)(score / 100) % 10;
            scoreN4 = (int)(score / 10) % 10;
            scoreN3 = (int)(score) % 10;
        }
        else if (score >= 1000)
        {
            scoreN7 = (int)(score / 1000) % 10;
            scoreN6 = (int)(score / 100) % 10;
            scoreN5 = (int)(score / 10) % 10;
            scoreN4 = (int)(score) % 10;
        }
        else if (score >= 100)
        {
            scoreN7 = (int)(score / 100) % 10;
            scoreN6 = (int)(score / 10) % 10;
            scoreN5 = (int)(score) % 10;
        }
        else if (score >= 10)
        {
            scoreN7 = (int)(score / 10) % 10;
            scoreN6 = (int)(score) % 10;
        }
        else
        {
            scoreN7 = (int)(score) % 10;
        }
        if (scoreN7 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN7], new Vector2(80, 10));
        if (scoreN6 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN6], new Vector2(120, 10));
        if (scoreN5 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN5], new Vector2(160, 10));
        if (scoreN4 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN4], new Vector2(200, 10));
        if (scoreN3 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN3], new Vector2(240, 10));
        if (scoreN2 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN2], new Vector2(280, 10));
        if (scoreN1 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(achieveNumbers[scoreN1], new Vector2(320, 10));
        // best score
        m_spriteManagerScript.drawSpriteWithNameAtPos(highscore, new Vector2(80, 70));
        // The lite layout moves the best-score label 35 units right.
        if (!isLiteVersion)
        {
            GUI.Label(new Rect(170, 65, 100, 50), bestScore.ToString());
        }
        else
        {
            GUI.Label(new Rect(205, 65, 100, 50), bestScore.ToString());
        }
        // player energy
        if (GameControl.playerEnergy >= GameControl.SP.maxEnergy) currEnergy = 4;
        else if (GameControl.playerEnergy <= 0) currEnergy = 0;
        else if (GameControl.playerEnergy > GameControl.SP.maxEnergy * 0.5f) currEnergy = 3;
        else if (GameControl.playerEnergy > GameControl.SP.maxEnergy * 0.25f) currEnergy = 2;
        else currEnergy = 1;
        m_spriteManagerScript.drawSpriteWithNameAtPos(fish, new Vector2(280, 35));
        m_spriteManagerScript.drawSpriteWithNameAtPos(energy[currEnergy], new Vector2(335, 35));
        // player score
        m_spriteManagerScript.drawSpriteWithNameAtPos(coin, new Vector2(490, 35));
        m_spriteManagerScript.drawSpriteWithNameAtPos(xCoins, new Vector2(525, 35));
        // coin number
        int coinN3 = -1; // -1 = don't draw
        int coinN2 = -1;
        int coinN1 = -1;
        if (GameControl.coinCount >= 100)
        {
            coinN3 = GameControl.coinCount / 100 % 10;
            coinN2 = GameControl.coinCount / 10 % 10;
            coinN1 = GameControl.coinCount % 10;
        }
        else if (GameControl.coinCount >= 10)
        {
            coinN3 = GameControl.coinCount / 10 % 10;
            coinN2 = GameControl.coinCount % 10;
        }
        else
        {
            coinN3 = GameControl.coinCount % 10;
        }
        if (coinN3 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(coinNumbers[coinN3], new Vector2(555, 35));
        if (coinN2 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(coinNumbers[coinN2], new Vector2(575, 35));
        if (coinN1 != -1) m_spriteManagerScript.drawSpriteWithNameAtPos(coinNumbers[coinN1], new Vector2(595, 35));
        // pause button
        Sprite pauseSprite = m_spriteManagerScript.getSpriteForName(pauseButton);
		
		oldMatrix = GUI.matrix;
        Vector2 pausePos;
        // When online, the pause button sits 80 units higher.
        if (!isConnectedToInternet) pausePos = new Vector2(screenWidth - pauseSprite.UV.width - 20, screenHeight - pauseSprite.UV.height - 5);
        else pausePos = new Vector2(screenWidth - pauseSprite.UV.width - 20, screenHeight - pauseSprite.UV.height - 80 - 5);
        GUIUtility.ScaleAroundPivot(new Vector2(pauseButtonScale, pauseButtonScale), new Vector2(pausePos.x + pauseSprite.UV.width / 2, pausePos.y + pauseSprite.UV.height / 2));
		m_spriteManagerScript.drawSpriteAtPos(pauseSprite, new Vector2(pausePos.x, pausePos.y));
        if (GUI.Button(new Rect(pausePos.x, pausePos.y, pauseSprite.UV.width, pauseSprite.UV.height), new GUIContent("", "pause")))
        {
            // A press counts only while playing, so tapping during slowdown does nothing.
            if (GameControl.gameState == GameState.playing)
            {
				GameControl.gameState = GameState.pause;
				Time.timeScale = 0;
                pauseButtonScale = 1.15f;
                soundFX.clip = buttonSoundFX;
                soundFX.Play();
			}
		}
        GUI.matrix = oldMatrix;
    }

    /// <summary>
    /// Overlay over the frozen game, offering resume and home and, in the full version, the
    /// achievement scene.
    /// </summary>
    private void pauseUI()
    {
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), grayScreen, ScaleMode.StretchToFill);
        m_spriteManagerScript.drawSpriteWithNameAtPos(pauseBG, new Vector2(0, 0));
        Vector2 homePos, playPos;
        float posY = screenHeight / 2.0f - 60;
        Sprite homeSprite, playSprite, achievementSprite;
        homeSprite = m_spriteManagerScript.getSpriteForName(homeButton);
        playSprite = m_spriteManagerScript.getSpriteForName(playButton);
        achievementSprite = m_spriteManagerScript.getSpriteForName(pauseAchievementButton);
        // Full version: three buttons in a row offset 10 to the right; with 100-wide sprites
        // achievement sits at 180, home at 280 and play at 380. Lite: home ends 10 left of centre
        // and play starts at centre.
        if (!isLiteVersion)
        {
            homePos = new Vector2(screenWidth / 2.0f - (homeSprite.UV.width / 2.0f) + 10, posY);
            playPos = new Vector2(screenWidth / 2.0f + (playSprite.UV.width / 2.0f) + 10, posY);
        }
        else
        {
            homePos = new Vector2(screenWidth / 2.0f - (homeSprite.UV.width) - 10, posY);
            playPos = new Vector2(screenWidth / 2.0f, posY);
        }

        if (!isLiteVersion)
        {
            oldMatrix = GUI.matrix;
            Vector2 achievementPos = new Vector2(screenWidth / 2.0f - (achievementSprite.UV.width * 1.5f) + 10, posY);
            GUIUtility.ScaleAroundPivot(new Vector2(pauseAchievementButtonScale, pauseAchievementButtonScale), new Vector2(achievementPos.x + achievementSprite.UV.width / 2, achievementPos.y + achievementSprite.UV.height / 2));
            m_spriteManagerScript.drawSpriteAtPos(achievementSprite, new Vector2(achievementPos.x, achievementPos.y));
            if (GUI.Button(new Rect(achievementPos.x, achievementPos.y, achievementSprite.UV.width, achievementSprite.UV.height), new GUIContent("", "achievement")))
            {
                pauseAchievementButtonScale = 1.15f;
                soundFX.clip = buttonSoundFX;
                soundFX.Play();

                // Time is restored and the scores are saved before the achievement scene loads.
                Time.timeScale = 1.0f;
                CheckHighscore();
                Application.LoadLevel("Achievement");
            }
            GUI.matrix = oldMatrix;
        }
		
		oldMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(homeButtonScale, homeButtonScale), new Vector2(homePos.x + homeSprite.UV.width / 2, homePos.y + homeSprite.UV.height / 2));
        m_spriteManagerScript.drawSpriteAtPos(homeSprite, new Vector2(homePos.x, homePos.y));
        if (GUI.Button(new Rect(homePos.x, homePos.y, homeSprite.UV.width, homeSprite.UV.height), new GUIContent("", "home")))
        {
            homeButtonScale = 1.15f;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();
						
            // timeScale is restored and scores are saved before the home scene loads, for the same
            // reason as the achievement button.
            Time.timeScale = 1.0f;
            CheckHighscore();
            Application.LoadLevel("Home");
        }	
		GUI.matrix = oldMatrix;

        oldMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(playButtonScale, playButtonScale), new Vector2(playPos.x + playSprite.UV.width / 2, playPos.y + playSprite.UV.height / 2));
        m_spriteManagerScript.drawSpriteAtPos(playSprite, new Vector2(playPos.x, playPos.y));
        if (GUI.Button(new Rect(playPos.x, playPos.y, playSprite.UV.width, playSprite.UV.height), new GUIContent("", "play")))
        {
            playButtonScale = 1.15f;
            pauseButtonScale = 1f;
            // Resuming needs both the timeScale reset and the state change; with only one, the
            // game would stay frozen or the pause overlay would stay up.
            Time.timeScale = 1;
            GameControl.gameState = GameState.playing;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();
        }
        GUI.matrix = oldMatrix;
    }

    /// <summary>
    /// Start screen: a centred start button above the middle and an animated tutorial below it; the
    /// press unfreezes time and starts play.
    /// </summary>
    private void startUI()
    {
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), grayScreen, ScaleMode.StretchToFill);
		
		oldMatrix = GUI.matrix;
        Sprite buttonSprite = m_spriteManagerScript.getSpriteForName(startButton);
        Vector2 textPos = new Vector2(screenWidth / 2.0f - buttonSprite.UV.width / 2.0f, screenHeight / 2.0f - buttonSprite.UV.height);
        GUIUtility.ScaleAroundPivot(new Vector2(startButtonScale, startButtonScale), new Vector2(textPos.x + buttonSprite.UV.width / 2, textPos.y + buttonSprite.UV.height / 2));
		m_spriteManagerScript.drawSpriteAtPos(buttonSprite, new Vector2(textPos.x, textPos.y));
        if (GUI.Button(new Rect(textPos.x, textPos.y, buttonSprite.UV.width, buttonSprite.UV.height), new GUIContent("", "start")))
        {
            Time.timeScale = 1;
            GameControl.gameState = GameState.playing;
            startButtonScale = 1.15f;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();
        }
		GUI.matrix = oldMatrix;
		
        Sprite iPhoneSprite = m_spriteManagerScript.getSpriteForName(iPhoneTexture[curriPhone]);
        m_spriteManagerScript.drawSpriteAtPos(iPhoneSprite, new Vector2(screenWidth / 2.0f - iPhoneSprite.UV.width / 2, screenHeight / 2.0f + (iPhoneSprite.UV.height / 2)));
        // The frame changes on every twelfth call: the count climbs from 0 to 11, then the next
        // call advances 0, 1, 2, 0 and resets the count.
        if (changeiPhoneCount > 10)
        {
            if (curriPhone == 0) curriPhone = 1;
            else if (curriPhone == 1) curriPhone = 2;
            else curriPhone = 0;
            changeiPhoneCount = 0;
        }
        else
        {
            changeiPhoneCount++;
        }

        Sprite inGameTutorialSprite = m_spriteManagerScript.getSpriteForName(inGameTutorial);
        m_spriteManagerScript.drawSpriteAtPos(inGameTutorialSprite, new Vector2(screenWidth / 2.0f - (inGameTutorialSprite.UV.width / 2), screenHeight / 2.0f));
    }

    /// <summary>
    /// Drawn while the intro tweens run: the mountain, penguin and eye at their tweened positions,
    /// with no buttons.
    /// </summary>
    private void loadGameOverUI()
    {
		GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), grayScreen, ScaleMode.StretchToFill);
		
        Sprite mountainSprite;
        if (isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True")
        {
            if (PlayerPrefs.GetInt("currPrize", -1) < prizes.Length - 1 || isLiteVersion) mountainSprite = m_spriteManagerScript.getSpriteForName(mountain);
            else mountainSprite = m_spriteManagerScript.getSpriteForName(mountain2);
        }
        else mountainSprite = m_spriteManagerScript.getSpriteForName(mountain2);
        m_spriteManagerScript.drawSpriteAtPos(mountainSprite, new Vector2(mountainTween.transform.position.x, mountainTween.transform.position.y));

        m_spriteManagerScript.drawSpriteWithNameAtPos(penguinAnim, new Vector2(penguinAnimTween.transform.position.x, penguinAnimTween.transform.position.y));
        // The eye's y follows the penguin body plus 45, so the eye rises with the body while only
        // its x comes from its own tween.
        m_spriteManagerScript.drawSpriteWithNameAtPos(penguinEyeAnim, new Vector2(penguinEyeAnimTween.transform.position.x, penguinAnimTween.transform.position.y + 45));
    }

    /// <summary>
    /// Full game-over screen: mountain, lizard, swaying penguin with two walking small penguins,
    /// drifting clouds, the counting scores, the prize bar and the navigation buttons.
    /// </summary>
    private void gameOverUI()
    {
        GUI.DrawTexture(new Rect(0, 0, screenWidth, screenHeight), grayScreen, ScaleMode.StretchToFill);
		
        Sprite mountainSprite;
        if (isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True")
        {
            if (PlayerPrefs.GetInt("currPrize", -1) < prizes.Length - 1 || isLiteVersion) mountainSprite = m_spriteManagerScript.getSpriteForName(mountain);
            else mountainSprite = m_spriteManagerScript.getSpriteForName(mountain2);
        }
        else mountainSprite = m_spriteManagerScript.getSpriteForName(mountain2);
        m_spriteManagerScript.drawSpriteAtPos(mountainSprite, new Vector2(mountainTween.transform.position.x, mountainTween.transform.position.y));

        oldMatrix = GUI.matrix;
        // The current lizard frame is drawn rotated -125 degrees around its own centre, and the
        // matrix is then restored.
        Sprite lizardSprite = m_spriteManagerScript.getSpriteForName(currLizardAnims[currLizardAnim]);
        GUIUtility.RotateAroundPivot(-125, new Rect(lizardTween.transform.position.x, lizardTween.transform.position.y, lizardSprite.UV.width, lizardSprite.UV.height).center);
        m_spriteManagerScript.drawSpriteAtPos(lizardSprite, new Vector2(lizardTween.transform.position.x, lizardTween.transform.position.y));
        GUI.matrix = oldMatrix;

        oldMatrix = GUI.matrix;
        Sprite penguinAnimSprite = m_spriteManagerScript.getSpriteForName(penguinAnim);
        // The big penguin's tweened x Euler angle becomes a 2D sway around its bottom centre;
        // eulerAngles reports -5 as 355, which rotates the same way. This rotation stays in force
        // until the restore at the end of the block, so the circle, small penguins and eye sway
        // with the body.
        GUIUtility.RotateAroundPivot(penguinAnimTween.transform.rotation.eulerAngles.x, new Vector2(penguinAnimTween.transform.position.x + penguinAnimSprite.UV.width / 2, penguinAnimTween.transform.position.y + penguinAnimSprite.UV.height));
        m_spriteManagerScript.drawSpriteAtPos(penguinAnimSprite, new Vector2(penguinAnimTween.transform.position.x, penguinAnimTween.transform.position.y));
        Sprite penguinSmallCircleSprite = m_spriteManagerScript.getSpriteForName(circleAnim);
        m_spriteManagerScript.drawSpriteAtPos(penguinSmallCircleSprite, new Vector2(screenWidth / 2.0f - penguinSmallCircleSprite.UV.width / 2 - 10, screenHeight - 265));
        // Draw order sets depth: when small penguin 1 is in front, penguin 2 is drawn first and
        // penguin 1 over it.
        if (penguinSmall1InFront)
        {
            rotateMatrix = GUI.matrix;
            Sprite penguinSmall2AnimSprite = m_spriteManagerScript.getSpriteForName(penguinSmall2Anim);
            // A localScale.x of -1 mirrors the sprite around its centre, turning the walking
            // penguin to face the other way.
            GUIUtility.ScaleAroundPivot(new Vector2(penguinSmall2AnimTween.transform.localScale.x, 1), new Vector2(penguinSmall2AnimTween.transform.position.x + penguinSmall2AnimSprite.UV.width / 2, penguinSmall2AnimTween.transform.position.y + penguinSmall2AnimSprite.UV.height / 2));
            m_spriteManagerScript.drawSpriteAtPos(penguinSmall2AnimSprite, new Vector2(penguinSmall2AnimTween.transform.position.x, penguinSmall2AnimTween.transform.position.y));
            GUI.matrix = rotateMatrix;
            rotateMatrix = GUI.matrix;
            Sprite penguinSmall1AnimSprite = m_spriteManagerScript.getSpriteForName(penguinSmall1Anim);
            GUIUtility.ScaleAroundPivot(new Vector2(penguinSmall1AnimTween.transform.localScale.x, 1), new Vector2(penguinSmall1AnimTween.transform.position.x + penguinSmall1AnimSprite.UV.width / 2, penguinSmall1AnimTween.transform.position.y + penguinSmall1AnimSprite.UV.height / 2));
            m_spriteManagerScript.drawSpriteAtPos(penguinSmall1AnimSprite, new Vector2(penguinSmall1AnimTween.transform.position.x, penguinSmall1AnimTween.transform.position.y));
            GUI.matrix = rotateMatrix;
        }
        else
        {
            rotateMatrix = GUI.matrix;
            Sprite penguinSmall1AnimSprite = m_spriteManagerScript.getSpriteForName(penguinSmall1Anim);
            GUIUtility.ScaleAroundPivot(new Vector2(penguinSmall1AnimTween.transform.localScale.x, 1), new Vector2(penguinSmall1AnimTween.transform.position.x + penguinSmall1AnimSprite.UV.width / 2, penguinSmall1AnimTween.transform.position.y + penguinSmall1AnimSprite.UV.height / 2));
            m_spriteManagerScript.drawSpriteAtPos(penguinSmall1AnimSprite, new Vector2(penguinSmall1AnimTween.transform.position.x, penguinSmall1AnimTween.transform.position.y));
            GUI.matrix = rotateMatrix;
            rotateMatrix = GUI.matrix;
            Sprite penguinSmall2AnimSprite = m_spriteManagerScript.getSpriteForName(penguinSmall2Anim);
            GUIUtility.ScaleAroundPivot(new Vector2(penguinSmall2AnimTween.transform.localScale.x, 1), new Vector2(penguinSmall2AnimTween.transform.position.x + penguinSmall2AnimSprite.UV.width / 2, penguinSmall2AnimTween.transform.position.y + penguinSmall2AnimSprite.UV.height / 2));
            m_spriteManagerScript.drawSpriteAtPos(penguinSmall2AnimSprite, new Vector2(penguinSmall2AnimTween.transform.position.x, penguinSmall2AnimTween.transform.position.y));
            GUI.matrix = rotateMatrix;
        }
        m_spriteManagerScript.drawSpriteWithNameAtPos(penguinEyeAnim, new Vector2(penguinEyeAnimTween.transform.position.x, penguinAnimTween.transform.position.y + 45));
        // Drops the sway rotation before the clouds and scores are drawn.
        GUI.matrix = oldMatrix;
        
        m_spriteManagerScript.drawSpriteWithNameAtPos(cloud1, new Vector2(cloud1Tween.transform.position.x, cloud1Tween.transform.position.y));
        m_spriteManagerScript.drawSpriteWithNameAtPos(cloud2, new Vector2(cloud2Tween.transform.position.x, cloud2Tween.transform.position.y));
		
        gameOverScore();

        Vector2 failRetryPos, failHomePos, fbPos;
        float posY = screenHeight / 2.0f + 80;
        Sprite failRetrySprite, failHomeSprite, fbButtonSprite;
        failRetrySprite = m_spriteManagerScript.getSpriteForName(retryButton);
        failHomeSprite = m_spriteManagerScript.getSpriteForName(failHomeButton);
        fbButtonSprite = m_spriteManagerScript.getSpriteForName(fbButton);
        // The full layout puts achievement at 170, home at 285 and retry at 400; the lite layout
        // shifts home to 225 and retry to 340.
        if (!isLiteVersion)
        {
            failRetryPos = new Vector2(400, posY);
            failHomePos = new Vector2(285, posY);
            fbPos = new Vector2(400, posY);
        }
        else
        {
            failRetryPos = new Vector2(340, posY);
            failHomePos = new Vector2(225, posY);
            fbPos = new Vector2(450, posY);
        }

        if (!isLiteVersion)
        {
            Sprite failAchievementSprite = m_spriteManagerScript.getSpriteForName(failAchievementButton);
            oldMatrix = GUI.matrix;
            Vector2 achievementPos = new Vector2(170, posY);
            GUIUtility.ScaleAroundPivot(new Vector2(failAchievementButtonScale, failAchievementButtonScale), new Vector2(achievementPos.x + failAchievementSprite.UV.width / 2, achievementPos.y + failAchievementSprite.UV.height / 2));
            m_spriteManagerScript.drawSpriteAtPos(failAchievementSprite, achievementPos);
            if (GUI.Button(new Rect(achievementPos.x, achievementPos.y, failAchievementSprite.UV.width, failAchievementSprite.UV.height), new GUIContent("", "failAchievement")))
            {
                failAchievementButtonScale = 1.15f;
                soundFX.clip = buttonSoundFX;
                soundFX.Play();

                Application.LoadLevel("Achievement");
            }
            GUI.matrix = oldMatrix;
        }
		
		oldMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(retryButtonScale, retryButtonScale), new Vector2(failRetryPos.x + failRetrySprite.UV.width / 2, failRetryPos.y + failRetrySprite.UV.height / 2));
        m_spriteManagerScript.drawSpriteAtPos(failRetrySprite, failRetryPos);
        if (GUI.Button(new Rect(failRetryPos.x, failRetryPos.y, failRetrySprite.UV.width, failRetrySprite.UV.height), new GUIContent("", "retry")))
        {
            retryButtonScale = 1.15f;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();
			// Retry reloads the current level asynchronously and keeps the operation in ao.
			ao = Application.LoadLevelAsync(Application.loadedLevel);
        }
		GUI.matrix = oldMatrix;
		
		oldMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(failHomeButtonScale, failHomeButtonScale), new Vector2(failHomePos.x + failHomeSprite.UV.width / 2, failHomePos.y + failHomeSprite.UV.height / 2));
        m_spriteManagerScript.drawSpriteAtPos(failHomeSprite, failHomePos);
        if (GUI.Button(new Rect(failHomePos.x, failHomePos.y, failHomeSprite.UV.width, failHomeSprite.UV.height), new GUIContent("", "failHome")))
        {
            failHomeButtonScale = 1.15f;
            soundFX.clip = buttonSoundFX;
            soundFX.Play();

            Application.LoadLevel("Home");
        }
        GUI.matrix = oldMatrix;
    }
	
    /// <summary>
    /// Runs from Update every frame while in game over, but only after the intro stages have
    /// finished.
    /// </summary>
    private void gameOverAnim()
    {
        if (!GameControl.gameOverFollowPlayer && !willLoadGameOver && !loadingGameOver)
        {
            // The lizard frame flips every 0.25 s of scaled time.
            if (Time.time - changeLizardTime > 0.25f)
            {
                changeLizardTime = Time.time;
                if (currLizardAnim == 0) currLizardAnim = 1;
                else currLizardAnim = 0;
            }
            if (animateScore)
            {
                // Each step adds the largest power of ten, up to 100000, that stays below the
                // target. From 0 to 2345: +1000 twice, +100 three times, +10 four times, +1 five
                // times, then one more frame snaps the value and hands over, 15 frames in all.
                if (scoreAnim < score)
                {
                    if (scoreAnim + 100000 < score) scoreAnim += 100000;
                    else if (scoreAnim + 10000 < score) scoreAnim += 10000;
                    else if (scoreAnim + 1000 < score) scoreAnim += 1000;
                    else if (scoreAnim + 100 < score) scoreAnim += 100;
                    else if (scoreAnim + 10 < score) scoreAnim += 10;
                    else scoreAnim += 1;
                }
                else
                {
                    // Counting the run's score is done, so the total counter starts.
                    scoreAnim = score;
                    animateScore = false;
                    animateTotalScore = true;
                }
            }
            if (animateTotalScore)
            {
                if (totalScoreAnim < totalScore)
                {
                    if (totalScoreAnim + 100000 < totalScore) totalScoreAnim += 100000;
                    else if (totalScoreAnim + 10000 < totalScore) totalScoreAnim += 10000;
                    else if (totalScoreAnim + 1000 < totalScore) totalScoreAnim += 1000;
                    else if (totalScoreAnim + 100 < totalScore) totalScoreAnim += 100;
                    else if (totalScoreAnim + 10 < totalScore) totalScoreAnim += 10;
                    else totalScoreAnim += 1;
                }
                else
                {
                    totalScoreAnim = totalScore;
                    scoreAnim = score;
                    // Stops the looping score sound, started in loadGameOverAnim, when both
                    // counters finish.
                    soundFX.loop = false;
                    soundFX.Stop();
                    animateTotalScore = false;
                }
            }
        }
    }

    /// <summary>
    /// Draws the run score at y 195 and the total at y 315, centred in 45-unit digits, plus the
    /// prize progress when prizes are active.
    /// </summary>
    private void gameOverScore()
    {
        // The digit count and layout come from the final score, while the digits shown come from
        // scoreAnim, so the number keeps its place while counting.
        int scoreNumberOfDigits = 0;
        for (int i = Mathf.RoundToInt(score); i > 0; i /= 10)
        {
            scoreNumberOfDigits++;
        }
        float scoreX = screenWidth / 2.0f - 45 * scoreNumberOfDigits / 2;
        float scoreY = 195;
        float[] scoreXDiff = new float[7];
        for (int i = 0; i < scoreXDiff.Length; i++)
        {
            if (i >= scoreNumberOfDigits - 1) scoreXDiff[i] = 0;
            else scoreXDiff[i] = (scoreNumberOfDigits - 1 - i) * 45;
        }
        int scoreN7 = (int)(scoreAnim / 1000000) % 10;
        int scoreN6 = (int)(scoreAnim / 100000) % 10;
        int scoreN5 = (int)(scoreAnim / 10000) % 10;
        int scoreN4 = (int)(scoreAnim / 1000) % 10;
        int scoreN3 = (int)(scoreAnim / 100) % 10;
        int scoreN2 = (int)(scoreAnim / 10) % 10;
        int scoreN1 = (int)(scoreAnim) % 10;
        // Drawing also keys off the final score, so leading zeros show during the count: with
        // score 2345 and scoreAnim 300 the screen reads 0300.
        if (score > 1000000 || scoreN7 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN7], new Vector2(scoreX + scoreXDiff[6], scoreY));
        if (score > 100000 || scoreN6 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN6], new Vector2(scoreX + scoreXDiff[5], scoreY));
        if (score > 10000 || scoreN5 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN5], new Vector2(scoreX + scoreXDiff[4], scoreY));
        if (score > 1000 || scoreN4 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN4], new Vector2(scoreX + scoreXDiff[3], scoreY));
        if (score > 100 || scoreN3 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN3], new Vector2(scoreX + scoreXDiff[2], scoreY));
        if (score > 10 || scoreN2 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN2], new Vector2(scoreX + scoreXDiff[1], scoreY));
        m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[scoreN1], new Vector2(scoreX + scoreXDiff[0], scoreY));
        int totalScoreNumberOfDigits = 0;
        // Same centring for the total, which CheckHighscore has already increased by this run.
        for (int i = Mathf.RoundToInt(totalScore); i > 0; i /= 10)
        {
            totalScoreNumberOfDigits++;
        }
        float totalScoreX = screenWidth / 2.0f - 45 * totalScoreNumberOfDigits / 2;
        float totalScoreY = 315;
        float[] totalScoreXDiff = new float[7];
        for (int i = 0; i < totalScoreXDiff.Length; i++)
        {
            if (i >= totalScoreNumberOfDigits - 1) totalScoreXDiff[i] = 0;
            else totalScoreXDiff[i] = (totalScoreNumberOfDigits - 1 - i) * 45;
        }
        int totalScoreN7 = (int)(totalScoreAnim / 1000000) % 10;
        int totalScoreN6 = (int)(totalScoreAnim / 100000) % 10;
        int totalScoreN5 = (int)(totalScoreAnim / 10000) % 10;
        int totalScoreN4 = (int)(totalScoreAnim / 1000) % 10;
        int totalScoreN3 = (int)(totalScoreAnim / 100) % 10;
        int totalScoreN2 = (int)(totalScoreAnim / 10) % 10;
        int totalScoreN1 = (int)(totalScoreAnim) % 10;
        if (totalScore > 1000000 || totalScoreN7 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN7], new Vector2(totalScoreX + totalScoreXDiff[6], totalScoreY));
        if (totalScore > 100000 || totalScoreN6 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN6], new Vector2(totalScoreX + totalScoreXDiff[5], totalScoreY));
        if (totalScore > 10000 || totalScoreN5 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN5], new Vector2(totalScoreX + totalScoreXDiff[4], totalScoreY));
        if (totalScore > 1000 || totalScoreN4 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN4], new Vector2(totalScoreX + totalScoreXDiff[3], totalScoreY));
        if (totalScore > 100 || totalScoreN3 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN3], new Vector2(totalScoreX + totalScoreXDiff[2], totalScoreY));
        if (totalScore > 10 || totalScoreN2 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN2], new Vector2(totalScoreX + totalScoreXDiff[1], totalScoreY));
        m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers[totalScoreN1], new Vector2(totalScoreX + totalScoreXDiff[0], totalScoreY));

        // prize
        if (!isLiteVersion && isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True")
        {
            int currPrize = PlayerPrefs.GetInt("currPrize", -1);
            if (currPrize < prizes.Length - 1)
            {
                Sprite gameoverBarSprite = m_spriteManagerScript.getSpriteForName(gameoverBar);
                Sprite trophy = m_spriteManagerScript.getSpriteForName(prizes[currPrize + 1].trophySmall);
                m_spriteManagerScript.drawSpriteAtPos(trophy, new Vector2(screenWidth / 2.0f + gameoverBarSprite.UV.width / 2 + 10, 445));
                m_spriteManagerScript.drawSpriteAtPos(gameoverBarSprite, new Vector2(screenWidth / 2.0f - gameoverBarSprite.UV.width / 2 + 10, 450));

                // A total of 250 toward 1000 puts the arrow at 188 + 57.5; any total above the
                // height clamps it at 188 + 230.
                float percent = totalScore / prizes[currPrize + 1].height;
                float posX;
                if (totalScore > prizes[currPrize + 1].height) posX = 230;
                else posX = 230 * percent;

                Sprite gameoverArrowSprite = m_spriteManagerScript.getSpriteForName(gameoverArrow);
                m_spriteManagerScript.drawSpriteAtPos(gameoverArrowSprite, new Vector2(188 + posX, 468));

                // The remaining height uses fixed 20-unit slots ending at x 400, so it is
                // right-aligned: 750 puts 7 at 360, 5 at 380, 0 at 400.
                if (totalScore < prizes[currPrize + 1].height)
                {
                    float prizeHeightDiff = prizes[currPrize + 1].height - totalScore;
                    int numberScoreN7 = (int)(prizeHeightDiff / 1000000) % 10;
                    int numberScoreN6 = (int)(prizeHeightDiff / 100000) % 10;
                    int numberScoreN5 = (int)(prizeHeightDiff / 10000) % 10;
                    int numberScoreN4 = (int)(prizeHeightDiff / 1000) % 10;
                    int numberScoreN3 = (int)(prizeHeightDiff / 100) % 10;
                    int numberScoreN2 = (int)(prizeHeightDiff / 10) % 10;
                    int numberScoreN1 = (int)(prizeHeightDiff) % 10;
                    if (prizeHeightDiff > 1000000 || numberScoreN7 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN7], new Vector2(280, 500));
                    if (prizeHeightDiff > 100000 || numberScoreN6 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN6], new Vector2(300, 500));
                    if (prizeHeightDiff > 10000 || numberScoreN5 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN5], new Vector2(320, 500));
                    if (prizeHeightDiff > 1000 || numberScoreN4 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN4], new Vector2(340, 500));
                    if (prizeHeightDiff > 100 || numberScoreN3 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN3], new Vector2(360, 500));
                    if (prizeHeightDiff > 10 || numberScoreN2 > 0) m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN2], new Vector2(380, 500));
                    m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[numberScoreN1], new Vector2(400, 500));
                }
                else
                {
                    // Once the prize height is reached, a single 0 is shown.
                    m_spriteManagerScript.drawSpriteWithNameAtPos(scoreNumbers2[0], new Vector2(400, 500));
                }
            }
        }
    }

    /// <summary>
    /// Cloud 1 drifts 10 units left over 0.5 s, then cloud1Right drifts it back, each naming the
    /// other as its onComplete so they loop forever; each leg starts from the current x.
    /// </summary>
    private void cloud1Left()
    {
        iTween.MoveTo(cloud1Tween, iTween.Hash("x", cloud1Tween.transform.position.x - 10, "time", 0.5f, "onComplete", "cloud1Right", "onCompleteTarget", gameObject, "easeType", "linear"));
    }
    private void cloud1Right()
    {
        iTween.MoveTo(cloud1Tween, iTween.Hash("x", cloud1Tween.transform.position.x + 10, "time", 0.5f, "onComplete", "cloud1Left", "onCompleteTarget", gameObject, "easeType", "linear"));
    }
    private void cloud2Left()
    {
        // Cloud 2 waits 0.25 s on each left leg, so its drift runs out of step with cloud 1.
        iTween.MoveTo(cloud2Tween, iTween.Hash("delay", 0.25f, "x", cloud2Tween.transform.position.x - 10, "time", 0.5f, "onComplete", "cloud2Right", "onCompleteTarget", gameObject, "easeType", "linear"));
    }
    private void cloud2Right()
    {
        iTween.MoveTo(cloud2Tween, iTween.Hash("x", cloud2Tween.transform.position.x + 10, "time", 0.5f, "onComplete", "cloud2Left", "onCompleteTarget", gameObject, "easeType", "linear"));
    }

    /// <summary>
    /// First intro stage: the mountain rises from below the canvas to y 0 in 0.5 s, then
    /// movePenguinIn runs.
    /// </summary>
    private void moveMountainUp()
    {
        iTween.MoveTo(mountainTween, iTween.Hash("y", 0, "time", 0.5f, "easeType", "linear", "onComplete", "movePenguinIn", "onCompleteTarget", gameObject));
    }
    private void movePenguinIn()
    {
        // Second stage: the penguin rises to y 740 on the 960 canvas and then calls
        // loadGameOverAnim, while both clouds slide until half of each is visible at its edge.
        iTween.MoveTo(penguinAnimTween, iTween.Hash("y", screenHeight - 220, "time", 0.5f, "onComplete", "loadGameOverAnim", "onCompleteTarget", gameObject, "easeType", "linear"));
        Sprite cloud1Sprite = m_spriteManagerScript.getSpriteForName(cloud1);
        Sprite cloud2Sprite = m_spriteManagerScript.getSpriteForName(cloud2);
        iTween.MoveTo(cloud1Tween, iTween.Hash("x", -cloud1Sprite.UV.width / 2, "time", 0.5f, "easeType", "linear"));
        iTween.MoveTo(cloud2Tween, iTween.Hash("x", screenWidth - cloud2Sprite.UV.width / 2 - 10, "time", 0.5f, "easeType", "linear"));
    }
    /// <summary>
    /// Clearing the flag makes OnGUI switch to gameOverUI; the score sound then loops until
    /// gameOverAnim stops it after both counters finish.
    /// </summary>
    private void loadGameOverAnim()
    {
        loadingGameOver = false;
        // The counters start now, with the score sound looping until both finish.
        soundFX.clip = scoreSoundFX;
        soundFX.loop = true;
        soundFX.Play();
        penguinLeftRight();
        cloud1Left();
        cloud2Left();
    }
    /// <summary>
    /// Starts the endless idle motion: the penguin's x rotation swings from 5 back to rest over 2.5
    /// s in ping-pong (gameOverUI turns it into the on-screen sway), the eye tween keeps turning,
    /// and both small penguins begin walking.
    /// </summary>
    private void penguinLeftRight()
    {
        iTween.RotateFrom(penguinAnimTween, iTween.Hash("x", 5, "time", 2.5f, "easeType", "linear", "loopType", "pingPong"));
        iTween.RotateBy(penguinEyeAnimTween, iTween.Hash("x", 1, "time", 5, "easeType", "linear", "loopType", "loop"));
        moveSmallPenguin1();
        moveSmallPenguin2();
    }
    /// <summary>
    /// Small penguin 1 walks 150 units right over 2 s in the front row (y 695) facing normally,
    /// then moveSmallPenguin1Flip walks it back in the rear row (y 655), mirrored and drawn behind;
    /// the pair call each other forever.
    /// </summary>
    private void moveSmallPenguin1()
    {
        iTween.MoveTo(penguinSmall1AnimTween, iTween.Hash("x", penguinSmall1AnimTween.transform.position.x + 150, "time", 2, "easeType", "linear", "onComplete", "moveSmallPenguin1Flip", "onCompleteTarget", gameObject));
        penguinSmall1InFront = true;
        penguinSmall1AnimTween.transform.localScale = new Vector3(1, 1, 1);
        penguinSmall1AnimTween.transform.position = new Vector3(penguinSmall1AnimTween.transform.position.x, screenHeight - 265, 0);
    }
    private void moveSmallPenguin1Flip()
    {
        iTween.MoveTo(penguinSmall1AnimTween, iTween.Hash("x", penguinSmall1AnimTween.transform.position.x - 150, "time", 2, "easeType", "linear", "onComplete", "moveSmallPenguin1", "onCompleteTarget", gameObject));
        penguinSmall1InFront = false;
        penguinSmall1AnimTween.transform.localScale = new Vector3(-1, 1, 1);
        penguinSmall1AnimTween.transform.position = new Vector3(penguinSmall1AnimTween.transform.position.x, screenHeight - 305, 0);
    }
    /// <summary>
    /// Small penguin 2 runs the opposite cycle: left along the rear row at y 655, then right along
    /// the front row at y 695, mirrored.
    /// </summary>
    private void moveSmallPenguin2()
    {
        iTween.MoveTo(penguinSmall2AnimTween, iTween.Hash("x", penguinSmall2AnimTween.transform.position.x - 150, "time", 2, "easeType", "linear", "onComplete", "moveSmallPenguin2Flip", "onCompleteTarget", gameObject));
        penguinSmall2AnimTween.transform.localScale = new Vector3(1, 1, 1);
        penguinSmall2AnimTween.transform.position = new Vector3(penguinSmall2AnimTween.transform.position.x, screenHeight - 305, 0);
    }
    private void moveSmallPenguin2Flip()
    {
        iTween.MoveTo(penguinSmall2AnimTween, iTween.Hash("x", penguinSmall2AnimTween.transform.position.x + 150, "time", 2, "easeType", "linear", "onComplete", "moveSmallPenguin2", "onCompleteTarget", gameObject));
        penguinSmall2AnimTween.transform.localScale = new Vector3(-1, 1, 1);
        penguinSmall2AnimTween.transform.position = new Vector3(penguinSmall2AnimTween.transform.position.x, screenHeight - 265, 0);
    }
    /// <summary>
    /// Sends the lizard to the waypoint after currentPoint, wrapping to 0 after the last, and calls
    /// itself again when it arrives after 5 s. A point not in the list gives IndexOf -1, so the
    /// next index is 0.
    /// </summary>
    private void moveLizard(Transform currentPoint)
    {
        int i = lizardPointsArr.IndexOf(currentPoint);
        if (i < lizardPointsArr.Count - 1) i++;
        else i = 0;
        // Frames follow the leg: waypoints 1 to 2 use frames 2 and 3, 3 to 4 use 4 and 5, 5 to 6
        // use 6 and 7, and 0 and 7 use 0 and 1.
        if (i == 1 || i == 2)
        {
            currLizardAnims[0] = lizardAnim[2];
            currLizardAnims[1] = lizardAnim[3];
        }
        else if (i == 3 || i == 4)
        {
            currLizardAnims[0] = lizardAnim[4];
            currLizardAnims[1] = lizardAnim[5];
        }
        else if (i == 5 || i == 6)
        {
            currLizardAnims[0] = lizardAnim[6];
            currLizardAnims[1] = lizardAnim[7];
        }
        else
        {
            currLizardAnims[0] = lizardAnim[0];
            currLizardAnims[1] = lizardAnim[1];
        }

        iTween.MoveTo(lizardTween, iTween.Hash("position", ((Transform)lizardPointsArr[i]).position, "time", 5, "easeType", "linear", "onComplete", "moveLizard", "onCompleteTarget", gameObject, "onCompleteParams", (Transform)lizardPointsArr[i]));
        lizardTween.transform.LookAt((Transform)lizardPointsArr[i], Vector3.up);
    }

    private void Update()
    {
        if (GameControl.gameState == GameState.gameover)
        {
            gameOverAnim();
        }

        // While playing with prizes active, reaching the next prize height freezes time and opens
        // the achievement popup.
        if (!isLiteVersion && isConnectedToInternet && PlayerPrefs.GetString("loadPrize", "False") == "True" && GameControl.gameState == GameState.playing)
        {
            int currPrize = PlayerPrefs.GetInt("currPrize", -1);
            // The key "showAchievement" plus currPrize (for example "showAchievement-1" before any
            // prize is claimed) is written the first time, so the popup opens once per currPrize
            // value.
            if (currPrize < prizes.Length - 1 && totalScore + score >= prizes[currPrize + 1].height && PlayerPrefs.GetString("showAchievement" + currPrize, string.Empty) == string.Empty)
            {
				PlayerPrefs.SetString("showAchievement" + currPrize, "TRUE");
                Time.timeScale = 0;
                GameControl.gameState = GameState.achievement;
            }
        }
    }

    /// <summary>
    /// Public entry that ends a run's scoring: it rounds the score, adds it to the in-memory total,
    /// arms the game-over counters from 0, and saves the total and, when beaten, the best score.
    /// Later calls return at once because of checkedScore.
    /// </summary>
    public void CheckHighscore()
    {
        if (!checkedScore)
        {
            checkedScore = true;
            // set up animation
            animateScore = true;
            animateTotalScore = false;
            scoreAnim = 0;
            // Rounds to the nearest whole number: 123.6 becomes 124, and a total of 1000 then
            // becomes 1124.
            score = Mathf.RoundToInt(score);
            totalScore = Mathf.RoundToInt(totalScore + score);
            totalScoreAnim = 0;

            // update total score
            string tmpTotalScore = BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore", String.Empty));
            // The saved total is re-read from storage and this run added to it; with no saved
            // total, the run's score becomes the total.
            if (tmpTotalScore != String.Empty)
            {
                float currTotalScore = float.Parse(tmpTotalScore);
                currTotalScore += score;
                string encryptedTotalScore = BlurstEncryption.Encrypt(String.Empty + currTotalScore);
                PlayerPrefs.SetString("TotalScore", encryptedTotalScore);
            }
            else
            {
                string encryptedTotalScore = BlurstEncryption.Encrypt(String.Empty + score);
                PlayerPrefs.SetString("TotalScore", encryptedTotalScore);
            }
            // update best score
            if (score > bestScore)
            {
                string encryptedScore = BlurstEncryption.Encrypt(String.Empty + score);
                PlayerPrefs.SetString("BestScore", encryptedScore);
            }

            // The lizard's first frame flip comes 0.25 s after this call.
            changeLizardTime = Time.time;
        }
    }

    /// <summary>
    /// "finishLoading" holds comma-separated key names that are deleted when the app pauses; as in
    /// loadPrizes, the last piece is skipped, so "x,y," deletes x and y, and a missing list deletes
    /// nothing.
    /// </summary>
    void OnApplicationPause()
    {
        string[] keys = PlayerPrefs.GetString("finishLoading").Split(',');
        for (int i = 0; i < keys.Length - 1; i++) PlayerPrefs.DeleteKey(keys[i]);
    }

    /// <summary>
    /// The same key list is deleted on quit.
    /// </summary>
    void OnApplicationQuit()
    {
        string[] keys = PlayerPrefs.GetString("finishLoading").Split(',');
        for (int i = 0; i < keys.Length - 1; i++) PlayerPrefs.DeleteKey(keys[i]);
    }
}
